// The Workflows scene, loaded by the Main scene's section state as a child of its context (which gives it the
// workflow domain services, the assessment and feedback presenters and the data layer): its context with the
// WorkflowsInstaller and the WorkflowsRunner, the video players, the assessment and feedback messages, and on its
// canvas the selection list, the table configuration, the phase selection with the workflow's introduction, the
// overview, the step player (step information, progress, navigation and the image-instructions, video and
// simulation layouts with their slots and asset views), the continue-or-restart question, the assessment summary
// and the feedback dialog. Templates (list items, hotspots, overview pages and blocks) are prefab assets.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Components;
using Zallabex.TrainingApp.UI.Feedback;
using Zallabex.TrainingApp.UI.Workflows;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class WorkflowsScene
    {
        internal const string Name = "Workflows";

        internal static void Build(Scene scene)
        {
            new GameObject("SceneContext").AddComponent<SceneContext>();
            var installer = new GameObject("WorkflowsInstaller").AddComponent<WorkflowsInstaller>();
            new GameObject("WorkflowsRunner").AddComponent<WorkflowsRunner>();
            var players = new GameObject("VideoPlayers").transform;
            Set(installer, "_videoPlayers", new[] { Child<SliceVideoPlayer>(players, "Player1"), Child<SliceVideoPlayer>(players, "Player2") });
            Set(installer, "_selectionItemTemplate", Prefab<WorkflowSelectionItemView>());
            Set(installer, "_frameTemplate", Prefab<WorkflowHotspotFrameView>(typeof(Image)));
            Set(installer, "_iconTemplate", Prefab<WorkflowHotspotIconView>(typeof(Image)));
            var blocks = ScriptableObject.CreateInstance<WorkflowOverviewBlockViewRepository>();
            Set(blocks, "_authorsTemplate", Prefab<WorkflowAuthorsBlockView>(t => Set(t, "_template", Prefab<WorkflowAuthorView>())));
            Set(blocks, "_imageTemplate", Prefab<WorkflowImageBlockView>(t => Set(t, "_image", Child<ImageAspectRatioConstraint>(t.transform, "Image"))));
            Set(blocks, "_textTemplate", Prefab<WorkflowTextBlockView>(typeof(TextMeshProTextAdapter), typeof(ImmediateLocalizedText)));
            Set(installer, "_overviewBlocks", blocks);
            Messages();

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            Child<WorkflowSelectionView>(canvas, "WorkflowSelection", t => Set(t, "_refreshBtnObject", Child<Button>(t.transform, "Refresh").gameObject));
            var configuration = Child<WorkflowConfigurationSelectionView>(canvas, "Configuration", typeof(WorkflowConfig));
            configuration.gameObject.SetActive(false);
            Set(configuration, "workflowConfigurationSelectionItemViews", new[]
            {
                Child<WorkflowConfigurationSelectionItemView>(configuration.transform, "Siemens"),
                Child<WorkflowConfigurationSelectionItemView>(configuration.transform, "Magnus")
            });
            var phases = Child<PhaseSelectionView>(canvas, "PhaseSelection", t => Set(t, "_template", Prefab<PhaseSelectionItemView>(item =>
                Ui(item, "_assessmentButton", (Button b) => b.interactable = false))));
            Child<WorkflowIntroductionView>(phases.transform, "Introduction");
            Child<WorkflowOverviewView>(canvas, "Overview", t =>
            {
                Set(t, "_template", Prefab<WorkflowOverviewPageView>());
                Set(t, "_tabs", Child<WorkflowOverviewTabControl>(t.transform, "Tabs", tabs =>
                    Set(tabs, "_template", Prefab<WorkflowOverviewTabItem>(typeof(Toggle)))));
            });
            Player(canvas);
            Child<WorkflowProgressView>(canvas, "ContinueOrRestart");
            Child<AssessmentSummaryView>(canvas, "AssessmentSummary");
            Feedback(canvas);
        }

        // The step player: its layouts by the sub-steps' layout keys (image-instructions also for unknown keys).
        private static void Player(Transform canvas) => Child<WorkflowPhaseView>(canvas, "StepPlayer", player =>
        {
            Child<WorkflowStepInformationView>(player.transform, "StepInformation");
            Child<PhaseProgressView>(player.transform, "Progress");
            Child<WorkflowSubStepNavigationView>(player.transform, "Navigation");
            var images = Layout(player.transform, "ImageInstructions",
                ("image", Child<WorkflowImageAssetView>(null, "Image")),
                ("instructions", Child<WorkflowInstructionsAssetView>(null, "Instructions", t => Set(t, "_template", Prefab<WorkflowPopOutInstructionView>()))));
            var video = Layout(player.transform, "Video", ("video", Child<WorkflowVideoAssetView>(null, "Video")));
            Child<WorkflowSliderView>(video.transform, "Scrubber");
            Child<WorkflowVideoControlView>(video.transform, "VideoControls", t => Ui(t, "_toggle", (Toggle toggle) => toggle.isOn = true));
            var simulation = Layout(player.transform, "Simulation", ("simulation", Child<WorkflowSimulationAssetView>(null, "Simulation",
                t => Set(t, "_sceneViewer", t.GetComponent<ViewPortPanelFitter>()), typeof(AspectRatioFitter), typeof(ViewPortPanelFitter))));
            Child<RectTransform>(Child<WorkflowSimulationLoadingView>(simulation.transform, "Loading", typeof(Image)).transform, "Spinner");
            var mappings = Array.CreateInstance(player.GetType().GetNestedType("Mapping", BindingFlags.NonPublic), 3);
            foreach (var (i, key, layout) in new[] { (0, "image-instructions", images), (1, "video", video), (2, "simulation", simulation) })
                mappings.SetValue(Serializable(mappings.GetType().GetElementType(), ("_keys", new[] { key }), ("_layout", layout)), i);
            Set(player, "_mappings", mappings);
            Set(player, "_fallback", images);
        });

        private static WorkflowLayoutView Layout(Transform parent, string name, params (string key, Component view)[] slots) =>
            Child<WorkflowLayoutView>(parent, name, layout =>
            {
                var mappings = Array.CreateInstance(layout.GetType().GetNestedType("Mapping", BindingFlags.NonPublic), slots.Length);
                for (var i = 0; i < slots.Length; i++)
                {
                    var slot = Child<WorkflowLayoutSlotView>(layout.transform, slots[i].key);
                    slots[i].view.transform.SetParent(slot.transform, false);
                    mappings.SetValue(Serializable(mappings.GetType().GetElementType(), ("_key", slots[i].key), ("_layoutSlot", slot)), i);
                }
                Set(layout, "_mappings", mappings);
            });

        // The assessment's notification and instruction texts, the feedback's custom explanation, the completion state.
        private static void Messages()
        {
            var messages = new GameObject("Messages");
            var notifications = messages.AddComponent<AssessmentNotificationMessages>();
            var instructions = messages.AddComponent<AssessmentInstructionMessages>();
            var explanations = messages.AddComponent<DefaultFeedbackExplanations>();
            Engine.FillSerializedFields(messages);
            foreach (var (field, key) in new[] { ("_successTitle", "success/title"), ("_successMessage", "success"), ("_firstFailTitle", "fail/title"),
                         ("_firstFailMessage", "fail/1"), ("_secondFailTitle", "fail/title"), ("_secondFailMessage", "fail/2"),
                         ("_thirdFailTitle", "fail/title"), ("_thirdFailMessage", "fail/3") })
                Key(notifications, field, "assessment/" + key);
            Key(instructions, "_hotspotInstructions", "assessment/hotspot");
            Key(instructions, "_simulationInstructions", "assessment/simulation");
            Key(instructions, "_landMarkHotspotInstructions", "assessment/landmark");
            Key(explanations, "_customExplanation", "feedback/custom");
            messages.AddComponent<WorkflowCompletionTest>();
            messages.AddComponent<WorkflowSimulationNavigationInformationService>();
        }

        private static void Feedback(Transform canvas) =>
            Child<FeedbackView>(canvas, "FeedbackDialog", view =>
            {
                Set(view, "_ratings", Child<SwitchControl>(view.transform, "Ratings", t => Set(t, "_template", Prefab<SwitchItem>(item =>
                    Ui(item, "_caption", (Text caption) => Set(item, "_textStyle", caption.gameObject.AddComponent<ConditionalTextStyle>())), typeof(HoverToggle))),
                    typeof(ToggleGroup)));
                Set(view, "_explanations", Child<DropdownControl>(view.transform, "Explanations", t =>
                {
                    Set(t, "_template", Prefab<DropdownItem>(typeof(HoverToggle)));
                    Child<DropdownValue>(t.transform, "Value", typeof(Text));
                }, typeof(Button), typeof(ToggleGroup)));
            });

        // A child carrying the components (in order) and T, set up, then its unset serialized fields filled as the
        // scene held them (localized labels with their text adapter); a null parent leaves it at the scene's root.
        internal static T Child<T>(Transform parent, string name, Action<T> setup, params Type[] components) where T : Component
        {
            var node = new GameObject(name, typeof(RectTransform));
            node.transform.SetParent(parent, false);
            return Build(node, setup, components);
        }

        internal static T Child<T>(Transform parent, string name, params Type[] components) where T : Component =>
            Child<T>(parent, name, null, components);

        internal static T Prefab<T>(Action<T> setup, params Type[] components) where T : Component
        {
            T prefab = null;
            Engine.CreatePrefab(typeof(T).Name, go =>
            {
                go.AddComponent<RectTransform>();
                prefab = Build(go, setup, components);
            });
            return prefab;
        }

        internal static T Prefab<T>(params Type[] components) where T : Component => Prefab<T>(null, components);

        private static T Build<T>(GameObject node, Action<T> setup, Type[] components) where T : Component
        {
            foreach (var type in components) node.AddComponent(type);
            var built = node.GetComponent<T>() ?? node.AddComponent<T>();
            setup?.Invoke(built);
            Fill(node, 4);
            return built;
        }

        private static void Fill(GameObject node, int depth)
        {
            foreach (var component in node.GetComponents<Component>())
                for (var type = component.GetType(); type != typeof(MonoBehaviour) && type != null; type = type.BaseType)
                    foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (field.IsDefined(typeof(SerializeField)) && typeof(ImmediateLocalizedTextBase).IsAssignableFrom(field.FieldType)
                            && !(field.GetValue(component) as UnityEngine.Object))
                            field.SetValue(component, Child<ImmediateLocalizedText>(node.transform, field.Name.TrimStart('_'), typeof(TextMeshProTextAdapter)));
            Engine.FillSerializedFields(node, 1);
            if (depth > 0)
                foreach (Transform child in node.transform)
                    Fill(child.gameObject, depth - 1);
        }

        private static void Ui<T>(Component target, string field, Action<T> setup) where T : Component
        {
            Fill(target.gameObject, 0);
            setup(Get<T>(target, field));
        }

        private static T Get<T>(object target, string field)
        {
            var type = target.GetType();
            while (type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic) == null) type = type.BaseType;
            return (T)type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        private static object Serializable(Type type, params (string field, object value)[] values)
        {
            var instance = Activator.CreateInstance(type, true);
            foreach (var (field, value) in values) Set(instance, field, value);
            return instance;
        }

        // The key of a TranslationReference field (its translations asset is the shared one the fields were filled with).
        private static void Key(Component target, string field, string key) =>
            Set(Get<object>(Get<TranslationReference>(target, field), "_key"), "_name", key);
    }
}
