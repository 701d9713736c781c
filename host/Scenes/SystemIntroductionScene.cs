// The SystemIntroduction scene, a product's training loaded by TrainingLoadState as a child of the Products scene's
// context: its context with the system introduction installer, the module list and the screens container, whose
// screen container shows a module's screens as an image with hotspots from its pool (styled by settings/), and whose
// information box (hidden until a hotspot is selected) shows the hotspot's title and text, with a screen button for a
// navigation hotspot; the main camera the box's touch scrolling reads.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.ALRAREL.StyleSettings;
using Zallabex.TrainingApp.UI.Components;
using Zallabex.TrainingApp.UI.Equipment;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;
using static Zallabex.TrainingApp.Host.Scenes.WorkflowsScene;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class SystemIntroductionScene
    {
        internal const string Name = "SystemIntroduction";

        internal static void Build(Scene scene)
        {
            new GameObject("SceneContext", typeof(SceneContext)).AddComponent<SystemIntroductionInstaller>();
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            Child<SystemIntroductionModuleSelectionView>(canvas, "ModuleSelection", view =>
            {
                Set(view, "_autoHide", false);
                Set(view, "_template", Prefab<SystemIntroductionModuleSelectionItem>());
            });
            new GameObject("Main Camera", typeof(Camera)).tag = "MainCamera";
            var information = Child<ScrollBoxTextContentController>(canvas, "Information", box => Set(box.GetComponent<ScrollableBox>(), "rectTransform", box.transform));
            information.gameObject.SetActive(false);
            var screens = Child<HotspotScreensContainer>(canvas, "HotspotScreens", s => Set(s, "_information", information));
            // the hotspot holds its Toggle first: the style's RequireComponent(Selectable) would add a plain Selectable; the
            // pool stays active, so that its group is taken (Awake) before the first module shows
            var pool = Child<HotspotPool>(canvas, "HotspotPool", p => Set(p, "_hotspotTemplate",
                Prefab<Hotspot>(h => Set(h.GetComponent<HotspotStyle>(), "_styles", HotspotStyles()), typeof(Toggle))));
            pool.GetComponent<ToggleGroup>().allowSwitchOff = true;
            Child<HotspotScreenContainer>(screens.transform, "Screen", s => Set(s, "_hotspotPool", pool));
        }

        // The hotspot styles asset with the settings of its three types (fields of an abstract type, which the asset file
        // can't name): the three share HotspotUIStyleSettings.
        private static HotspotStylesSettings HotspotStyles()
        {
            var styles = Resources.Load<HotspotStylesSettings>(nameof(HotspotStylesSettings));
            var marker = Resources.Load<HotspotUIStyleSettings>(nameof(HotspotUIStyleSettings));
            foreach (var type in new[] { "_information", "_forwardNavigation", "_backwardNavigation" }) Set(styles, type, marker);
            return styles;
        }
    }
}
