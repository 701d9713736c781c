/*
 * Loads the steps of one workflow phase from a JSON array and maps each record into domain
 * objects, rejecting records that lack required fields with IncompleteDataException. GetAll
 * derives the phase file and the shared assets folder from the workflow's installed version, then
 * runs every loaded WorkflowStepData through BuildWorkflowStep, which descends into sub-steps,
 * assets, hotspots and simulation setup. The loader supplies the JSON, image textures and resolved
 * video paths, and the glyph repository supplies icon sprites. Most nested collections are built
 * with deferred Select, so their mapping and validation run when they are enumerated, except
 * sub-step assets, which are materialised at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using JetBrains.Annotations;
using UnityEngine;
using static UniRx.Observable;

namespace Zallabex.TrainingApp.Data.Workflows
{
  public sealed class WorkflowStepRepository : ISubRepository<WorkflowPhase, WorkflowStep>
  {
    /// <summary>
    /// Source of the step JSON, image textures and resolved video locations.
    /// </summary>
    [NotNull] readonly IDataLoader _loader;
    /// <summary>
    /// Supplies the sprite for each icon hotspot's glyph.
    /// </summary>
    [NotNull] readonly WorkflowHotspotGlyphRepository _glyphRepository;

    public WorkflowStepRepository([NotNull] IDataLoader loader, [NotNull] WorkflowHotspotGlyphRepository glyphRepository)
    {
      if (glyphRepository == null)
        throw new ArgumentNullException(nameof(glyphRepository));
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
      _glyphRepository = glyphRepository;
    }

    /// <summary>
    /// For workflow key "w1", installed version "1.0" and phase "p1", this reads
    /// "workflows/w1/1.0/p1.json" and passes "workflows/w1/1.0/assets" as the base for every image
    /// and video path. A null phase throws immediately, before any loading.
    /// </summary>
    public IObservable<WorkflowStep> GetAll(WorkflowPhase phase)
    {
      if (phase == null)
        throw new ArgumentNullException(nameof(phase));
      var fileName = GetPath(phase);
      var assetsPath = GetPath(phase.Workflow) + "/assets";
      return _loader.LoadDataArray<WorkflowStepData>(fileName + ".json").Select(data => BuildWorkflowStep(phase, data, assetsPath));
    }

    /// <summary>
    /// Absent lock states fall back to Unlocked through TranslateLockState, and absent control or
    /// device lists become empty arrays.
    /// </summary>
    [NotNull]
    static WorkflowSubStepSimulationSetup CreateSimulationSetup([NotNull] WorkflowSimulationSetupData setup)
    {
      var axisLockState = TranslateLockState(setup.DefaultAxisLockState);
      var controlLockState = TranslateLockState(setup.DefaultControlLockState);
      var controls = setup.Controls?.Select(LoadControl) ?? new WorkflowSimulationControl[0];
      var devices = setup.Devices?.Select(LoadDevice) ?? new WorkflowSimulatedDevice[0];

      return new WorkflowSubStepSimulationSetup(axisLockState, controlLockState, controls, devices, setup.SystemPosition);
    }

    [NotNull]
    static string GetPath([NotNull] WorkflowPhase phase)
    {
      return GetPath(phase.Workflow) + $"/{phase.Key}";
    }

    /// <summary>
    /// Shared prefix of the phase file and the assets folder; the installed version, not any other,
    /// picks the folder.
    /// </summary>
    [NotNull]
    static string GetPath([NotNull] IInstallableEntity workflow)
    {
      return $"workflows/{workflow.Key}/{workflow.InstalledVersion}";
    }

    /// <summary>
    /// The key is trimmed, so " x " becomes "x", and a null key throws; a missing target margin
    /// becomes 0.
    /// </summary>
    [NotNull]
    static WorkflowSimulationAxisOverride LoadAxis([NotNull] WorkflowSimulationAxisData axis)
    {
      var axisKey = axis.Key?.Trim() ?? throw new IncompleteDataException(axis.Key, nameof(axis.Key));
      return new WorkflowSimulationAxisOverride(axisKey, TranslateLockState(axis.LockState), axis.StartPosition, axis.TargetPosition, axis.TargetMargin ?? 0, axis.Inverted);
    }

    [NotNull]
    static WorkflowSimulationControl LoadControl([NotNull] WorkflowSimulationControlData control)
    {
      var key = control.Key?.Trim() ?? throw new IncompleteDataException(control.Key, nameof(control.Key));
      var lockState = TranslateLockState(control.LockState);
      return new WorkflowSimulationControl(key, lockState);
    }

    [NotNull]
    static WorkflowSimulatedDevice LoadDevice([NotNull] WorkflowSimulationDeviceData device)
    {
      var key = device.Key?.Trim() ?? throw new IncompleteDataException(device.Key, nameof(device.Key));
      var lockState = TranslateLockState(device.DefaultLockState);
      var axes = device.Axes?.Select(LoadAxis) ?? new WorkflowSimulationAxisOverride[0];

      return new WorkflowSimulatedDevice(key, lockState, axes);
    }

    /// <summary>
    /// Each instruction entry is wrapped in its own one-item list, so every entry converts to a
    /// separate instruction block. A null Instructions array gives no blocks, and an entry whose
    /// conversion yields null becomes a null block.
    /// </summary>
    [NotNull]
    static WorkflowInstructionsAsset LoadInstructionsAsset([NotNull] string target, [NotNull] WorkflowInstructionsAssetData asset,
                                                           [NotNull] [ItemNotNull] IEnumerable<WorkflowHotspotBase> hotspots)
    {
      var instructions = new List<List<TranslationEntryRemoteData>>();
      if (asset.Instructions != null)
        instructions.AddRange(asset.Instructions.Select(instruction => new List<TranslationEntryRemoteData>
        {
          new TranslationEntryRemoteData
          {
            LanguageKey = instruction.LanguageKey,
            LanguageName = instruction.LanguageName,
            Value = instruction.Value,
            Key = instruction.Key
          }
        }));

      var instructionBlocks = instructions.Select(translation => translation.ConvertToTranslationData()?.ToTranslation());
      return new WorkflowInstructionsAsset(target, hotspots, instructionBlocks, asset.Indent, asset.ListType,
                                           asset.DisplayInterval, asset.FadeInDuration);
    }

    [NotNull]
    static WorkflowSimulationAsset LoadSimulationAsset([NotNull] string target, [NotNull] WorkflowSimulationAssetData simulation,
                                                       [NotNull] [ItemNotNull] IEnumerable<WorkflowHotspotBase> hotspots)
    {
      // The camera tag is the only required field here; hotspots are passed through as already
      // built.
      var cameraTag = simulation.CameraTag ?? throw new IncompleteDataException(nameof(simulation.CameraTag));
      return new WorkflowSimulationAsset(target, cameraTag, hotspots);
    }

    /// <summary>
    /// A sub-step without simulation setup gets null, not an empty setup.
    /// </summary>
    [CanBeNull]
    static WorkflowSubStepSimulationSetup LoadSimulationSetup([CanBeNull] WorkflowSimulationSetupData setup)
    {
      return setup == null ? null : CreateSimulationSetup(setup);
    }

    /// <summary>
    /// A missing state means Unlocked; a value other than Locked or Unlocked throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    static LockState TranslateLockState(WorkflowSimulationLockState? lockState)
    {
      if (!lockState.HasValue)
        return LockState.Unlocked;

      switch (lockState.Value)
      {
        case WorkflowSimulationLockState.Locked:
          return LockState.Locked;
        case WorkflowSimulationLockState.Unlocked:
          return LockState.Unlocked;
        default:
          throw new ArgumentOutOfRangeException(nameof(lockState), lockState, null);
      }
    }

    /// <summary>
    /// Six interactions pass through unchanged. AssessmentWithFeedback is kept only when the
    /// sub-step has at least one simulation asset and otherwise becomes AssessmentOnly; any other
    /// value throws.
    /// </summary>
    static WorkflowInteraction ValidateInteraction(WorkflowInteraction interaction, [NotNull] IEnumerable<WorkflowAssetBase> assets)
    {
      switch (interaction)
      {
        case WorkflowInteraction.AssessmentOnly:
        case WorkflowInteraction.Simulation:
        case WorkflowInteraction.Observation:
        case WorkflowInteraction.Navigation:
        case WorkflowInteraction.Confirmation:
        case WorkflowInteraction.Hotspot:
          return interaction;
        case WorkflowInteraction.AssessmentWithFeedback:
          // If possible, advance the simulation once the user has passed the multiple choice question.
          if (assets.OfType<WorkflowSimulationAsset>().Any())
            return WorkflowInteraction.AssessmentWithFeedback;
          return WorkflowInteraction.AssessmentOnly;
        default:
          throw new ArgumentOutOfRangeException(nameof(interaction), interaction, null);
      }
    }

    /// <summary>
    /// Frame data wins when both a frame and an icon are present, and with neither the hotspot is
    /// rejected. Hotspot text is optional and stays null when absent or when conversion yields
    /// null.
    /// </summary>
    [NotNull]
    WorkflowHotspotBase BuildHotspot([NotNull] WorkflowHotspotData data)
    {
      if (data.Frame != null)
      {
        var framePosition = data.Position;
        var frameSize = new Vector2(data.Frame.Width, data.Frame.Height);
        var framedInteractable = data.Interactable;
        var framedText = data.Text?.ConvertToTranslationData()?.ToTranslation();

        return new WorkflowHotspotFrame(framePosition, frameSize, framedInteractable, framedText);
      }

      if (data.Icon != null)
      {
        var iconPosition = data.Position;
        var iconRotation = data.Icon.Rotation;
        // Icon hotspots store a sprite looked up from the glyph repository, not the glyph value
        // itself.
        var icon = GetHotspotGlyph(data.Icon.Glyph);
        var iconInteractable = data.Interactable;
        var iconText = data.Text?.ConvertToTranslationData()?.ToTranslation();
        return new WorkflowHotspotIcon(iconPosition, iconRotation, icon, iconInteractable, iconText);
      }

      throw new IncompleteDataException(nameof(data.Icon));
    }

    [NotNull]
    [ItemNotNull]
    IEnumerable<WorkflowHotspotBase> BuildHotspots([CanBeNull] WorkflowHotspotData[] assetHotspots)
    {
      return assetHotspots != null ? assetHotspots.Select(BuildHotspot) : new WorkflowHotspotBase[0];
    }

    /// <summary>
    /// Key, title and sub-step list are required; the assets path is handed unchanged to every
    /// sub-step.
    /// </summary>
    [NotNull]
    WorkflowStep BuildWorkflowStep([NotNull] WorkflowPhase phase, [NotNull] WorkflowStepData data, [NotNull] string path)
    {
      var workflowPhase = phase;
      var key = data.Key ?? throw new IncompleteDataException(data.Key, nameof(data.Key));
      var title = data.Title?.ConvertToTranslationData()?.ToTranslation();
      if (title == null)
        throw new IncompleteDataException(data.Key, nameof(data.Title));
      var steps = BuildWorkflowSubSteps(data.Steps ?? throw new IncompleteDataException(data.Key, nameof(data.Steps)), path);

      return new WorkflowStep(workflowPhase, key, title, steps);
    }

    [NotNull]
    WorkflowSubStep BuildWorkflowSubStep([NotNull] WorkflowSubStepData data, [NotNull] string path)
    {
      // Materialising the assets once lets ValidateInteraction inspect them and the sub-step keep
      // the same objects without re-running LoadAsset, which would load image textures again.
      // Assets are checked before the key, so a missing Assets list is reported even when the key
      // is also missing.
      var subStepAssets = LoadAssets(data.Assets ?? throw new IncompleteDataException(data.Key, nameof(data.Assets)), path).ToArray();
      var interaction = ValidateInteraction(data.Interaction, subStepAssets);
      var key = data.Key ?? throw new IncompleteDataException(data.Key, nameof(data.Key));
      var instructions = data.Instructions?.ConvertToTranslationData()?.ToTranslation();

      if (instructions == null)
        throw new IncompleteDataException(data.Key, nameof(data.Instructions));

      // Instructions and layout are required, while the question stays optional and may be null.
      var layout = data.Layout ?? throw new IncompleteDataException(data.Key, nameof(data.Layout));
      var question = data.Question?.ConvertToTranslationData()?.ToTranslation();

      return new WorkflowSubStep(key, instructions, layout, data.IsAssessmentAvailable, question, subStepAssets,
                                 interaction, LoadSimulationSetup(data.SimulationSetup));
    }

    [NotNull]
    IEnumerable<WorkflowSubStep> BuildWorkflowSubSteps([NotNull] IEnumerable<WorkflowSubStepData> data, [NotNull] string path)
    {
      return data.Select(item => BuildWorkflowSubStep(item, path));
    }

    [NotNull]
    Sprite GetHotspotGlyph(WorkflowHotspotGlyph type)
    {
      return _glyphRepository.GetGlyph(type);
    }

    /// <summary>
    /// The target is required. After that, the first non-null kind in the order image,
    /// instructions, simulation, video decides the asset type, and a record with none of them is
    /// rejected under the Image field name.
    /// </summary>
    [NotNull]
    WorkflowAssetBase LoadAsset([NotNull] WorkflowAssetData asset, [NotNull] string path)
    {
      if (asset == null)
        throw new ArgumentNullException(nameof(asset));

      var target = asset.Target ?? throw new IncompleteDataException(asset.Target, nameof(asset.Target));
      var hotspots = BuildHotspots(asset.Hotspots);

      if (asset.Image != null)
        return LoadImageAsset(target, asset.Image, hotspots, path);
      if (asset.Instructions != null)
        return LoadInstructionsAsset(target, asset.Instructions, hotspots);
      if (asset.Simulation != null)
        return LoadSimulationAsset(target, asset.Simulation, hotspots);
      if (asset.Video != null)
        return LoadVideoAsset(target, asset.Video, hotspots, path);

      throw new IncompleteDataException(asset.Target, nameof(asset.Image));
    }

    [NotNull]
    IEnumerable<WorkflowAssetBase> LoadAssets([NotNull] [ItemNotNull] IEnumerable<WorkflowAssetData> assets, [NotNull] string path)
    {
      return assets.Select(asset => LoadAsset(asset, path));
    }

    [NotNull]
    WorkflowImageAsset LoadImageAsset([NotNull] string target, [NotNull] WorkflowImageAssetData image,
                                      [NotNull] [ItemNotNull] IEnumerable<WorkflowHotspotBase> hotspots, [NotNull] string path)
    {
      // Image paths are relative to the assets folder, e.g. "pic.png" loads
      // "workflows/w1/1.0/assets/pic.png", and the texture is loaded while the asset is built.
      var imagePath = image.Path ?? throw new IncompleteDataException(image.Path, nameof(image.Path));
      return new WorkflowImageAsset(target, _loader.LoadTexture($"{path}/{imagePath}"), image.CanFade, hotspots);
    }

    [NotNull]
    WorkflowVideoAsset LoadVideoAsset([NotNull] string target, [NotNull] WorkflowVideoAssetData video,
                                      [NotNull] [ItemNotNull] IEnumerable<WorkflowHotspotBase> hotspots, [NotNull] string path)
    {
      // Unlike images, the video is not loaded here; only its full location is resolved through
      // the loader and stored with the playback range and seek flag.
      return new WorkflowVideoAsset(target, _loader.ResolvePath($"{path}/{video.Path}"), video.StartAt, video.EndAt, hotspots, video.CanSeek);
    }
  }
}
