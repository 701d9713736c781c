/*
 * Reads a workflow's phase list from "phases.json" under its resolved path and builds one
 * WorkflowPhase per entry. The entry's position in the file is passed as the phase index. Key,
 * title, description and thumbnail are required. Thumbnails are loaded as textures from the
 * workflow's "assets" folder.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;

namespace Zallabex.TrainingApp.Data.Workflows
{
  /// <summary>
  ///   The phases of an installed workflow, read from its 'phases.json'.
  /// </summary>
  public sealed class WorkflowPhaseRepository : ISubRepository<InstallableWorkflow, WorkflowPhase>
  {
    [NotNull] readonly IDataLoader _loader;
    [NotNull] readonly IEntityPathResolver<InstallableWorkflow> _pathResolver;

    public WorkflowPhaseRepository([NotNull] IDataLoader loader, [NotNull] IEntityPathResolver<InstallableWorkflow> pathResolver)
    {
      _loader = loader ?? throw new ArgumentNullException(nameof(loader));
      _pathResolver = pathResolver ?? throw new ArgumentNullException(nameof(pathResolver));
    }

    public IObservable<WorkflowPhase> GetAll(InstallableWorkflow parent)
    {
      var path = _pathResolver.ResolveRelativePath(parent);
      // The index is zero-based file order. Before the key is known, errors are tagged with the
      // index (a keyless second entry reports 1); after that, with the key.
      return _loader.LoadDataArray<WorkflowPhaseData>(path + "/phases.json").Select((data, index) =>
      {
        var key = data.Key ?? throw new IncompleteDataException(index, nameof(data.Key));
        var title = data.Title?.ConvertToTranslationData().ToTranslation() ?? throw new IncompleteDataException(key, nameof(data.Title));
        var description = data.Description?.ConvertToTranslationData().ToTranslation() ??
                          throw new IncompleteDataException(key, nameof(data.Description));
        var thumbnail = data.Thumbnail ?? throw new IncompleteDataException(key, nameof(data.Thumbnail));
        // ARSupport is a plain bool, so an entry that omits it gets false.
        return new WorkflowPhase(parent, key, title, description, _loader.LoadTexture($"{path}/assets/{thumbnail}"), data.ARSupport, index,
                                 data.BusinessUnit);
      });
    }
  }
}
