// The SiteViewer scene (Site.Scene), loaded by SiteLoadState as a child of the Main scene's context when a site is
// opened: its context with the site simulation installer (the PDF tab's template), the site with its loader (the roots
// the model, its pivot and its waypoints go under), the simulation camera with its orbit, input and waypoint
// controllers, the AR part (session origin, plane manager with the floor the device detects, placer, tutorials, the mode
// switch), and on the canvas the simulation area with the walking joystick, the right panel with the details and PDF
// tabs and the AR/VR toggles.
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.XR.ARFoundation;
using ALRAREL;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.ALRAREL.StyleSettings;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.AR;
using Zallabex.TrainingApp.Content.Siteplanner.Simulation;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.AR;
using Zallabex.TrainingApp.SiteplannerCustomCamera;
using Zallabex.TrainingApp.UI.Components;
using Zallabex.TrainingApp.UI.Simulation;
using Zallabex.TrainingApp.UI.SitePlanner;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SectionParts;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class SiteViewerScene
    {
        internal const string Name = Domain.SitePlanner.Site.ViewerScene;

        private const float PanelWidth = 480f;

        internal static void Build(Scene scene)
        {
            Set(new GameObject("SceneContext", typeof(SceneContext)).AddComponent<SiteSimulationInstaller>(),
                "_pdfToggleButtonItemView", Engine.CreatePrefab("PDFToggleButtonItem", PdfTab));
            var site = new GameObject("Site").AddComponent<SiteLoader>();
            Set(site, "_wayPointPrefab", Engine.CreatePrefab("WayPoint", WayPoint));
            Engine.FillSerializedFields(site.gameObject);

            var simulation = new GameObject("Simulation", typeof(InputController), typeof(CustomCameraController));
            Set(simulation.GetComponent<InputController>(), "_smoothResetCurve", AnimationCurve.Linear(0f, 1f, 0.25f, 0f));
            var cameraParent = Node("CameraParent", simulation.transform, Vector3.zero).transform;
            var camera = Node("SimulationCamera", cameraParent, Vector3.zero, typeof(Camera)).GetComponent<Camera>();
            camera.fieldOfView = 40f;
            Set(simulation.GetComponent<CustomCameraController>(), "_cameraParent", cameraParent);
            Set(simulation.GetComponent<CustomCameraController>(), "_simulationCamera", camera.transform);

            var canvas = Canvas();
            var area = Panel(canvas, "SiteSimulation").gameObject.AddComponent<SiteSimulationView>();
            ((RectTransform)area.transform).offsetMax = new Vector2(-PanelWidth, 0f);
            var joystick = Ui<VirtualJoystickView>(area.transform, "Joystick", typeof(Image));
            Anchor((RectTransform)joystick.transform, 0.1f, 0f, 0.1f, 0f).sizeDelta = new Vector2(200f, 200f);
            Ui<Image>(joystick.transform, "Knob");
            Set(joystick, "_autoHide", false);
            joystick.gameObject.SetActive(false);
            Set(simulation.AddComponent<SiteplannerWaypointController>(), "_virtualJoystick", joystick);
            Set(area, "_virtualJoystick", joystick.transform);
            Set(area, "_SimulationCamera", camera);
            var cutOut = Panel(area.transform, "CutOutArea");
            Set(area, "_cutOutArea", cutOut);
            Panel(cutOut, "Scene3DView").gameObject.AddComponent<SiteSimulationCameraRenderingAreaView>();
            canvas.gameObject.AddComponent<SitePlannerScreenOrientation>();

            var panel = Panel(canvas, "RightPanel").gameObject.AddComponent<SitePlannerRightPanelView>();
            var rect = Anchor((RectTransform)panel.transform, 1f, 0f, 1f, 1f);
            rect.pivot = new Vector2(1f, 0.5f);
            rect.sizeDelta = new Vector2(PanelWidth, 0f);
            var expand = Ui<Toggle>(panel.transform, "PanelToggle");
            expand.isOn = true;
            Set(panel, "_panelToggleButtonTransform", expand.transform);
            Set(Ui<DetailsTabView>(panel.transform, "DetailsTab"), "_autoHide", false);
            var pdf = Panel(panel.transform, "PdfTab").gameObject.AddComponent<SiteplannerPDFView>();
            var viewer = Ui<Paroxe.PdfRenderer.PDFViewer>(pdf.transform, "PDFViewer").gameObject;
            viewer.SetActive(false);
            Set(pdf, "_ParoxePDFViewer", viewer);
            var tabs = Ui<ToggleGroup>(pdf.transform, "ContentBox");
            tabs.allowSwitchOff = true;
            Set(pdf, "_ContentBox", tabs.transform);
            var tab = Ui<Toggle>(pdf.transform, "PdfTabButton");
            tab.graphic = Ui<Image>(tab.transform, "Checkmark");
            var tabStyle = tab.gameObject.AddComponent<PDFTabButtonStyle>();
            Set(tabStyle, "_toggleOffStyle", Resources.Load<SelectableUIStyleSettings>("ToggleOffStyleSettings"));
            Set(tabStyle, "_toggleDisabled", Resources.Load<SelectableUIStyleSettings>("ToggleOffStyleSettings"));
            Set(tabStyle, "_toggleOnStyle", Resources.Load<SelectableUIStyleSettings>("ToggleOnStyleSettings"));
            Set(pdf, "_PDFTabButton", tabStyle);
            Engine.FillSerializedFields(tab.gameObject);
            Engine.FillSerializedFields(pdf.gameObject);

            var xr = Anchor(Panel(canvas, "XRPanel"), 0f, 0.9f, 0.2f, 1f).gameObject.AddComponent<SiteplannerXRPanelView>();
            Set(xr, "_arToggle", Labelled<ARToggle>(xr.transform, "ARToggle", "siteplanner/ar"));
            Set(xr, "_vrToggle", Labelled<VRToggle>(xr.transform, "VRToggle", "siteplanner/vr"));
            Set(area, "_ARCamera", AR<SitePlannerARManager>(site.gameObject, "site", canvas, camera.gameObject).GetComponentInChildren<Camera>(true));
        }

        // The AR part (also the biplane simulation's): the mode switch shows the session origin and the AR interface in
        // AR, the simulation camera otherwise; the manager (T) hands the site (or device) to the placer and lets the
        // position be submitted once placed.
        internal static T AR<T>(GameObject site, string placed, Transform canvas, params GameObject[] simulationCamera) where T : MonoBehaviour
        {
            var ar = new GameObject("AR", typeof(SwitchARVR), typeof(ModeSwitch));
            var origin = Node("ARSessionOrigin", ar.transform, Vector3.zero, typeof(ARSessionOrigin), typeof(ARPlaneManager), typeof(FloorDetection));
            Node("ARCamera", origin.transform, Vector3.zero, typeof(Camera), typeof(ARCameraBackground));
            var placer = Node("Placer", ar.transform, Vector3.zero).AddComponent<BasicObjectPlacer>();
            Set(placer, "_planeManager", origin.GetComponent<ARPlaneManager>());
            var ui = Panel(canvas, "ARInterface");
            var manager = ar.AddComponent<T>();
            Set(manager, "biplanar", site);
            Set(manager, "placer", placer);
            Set(manager, "planeManager", origin.GetComponent<ARPlaneManager>());
            Set(manager, "submitPosition", Button(ui, "SubmitPosition", "Place here"));
            Set(manager, "_arUI", ui.gameObject);
            Set(manager, "placementTutorial", Button(ui, "PlacementTutorial", $"Move the device to place the {placed}").gameObject);
            Set(manager, "planeFindTutorial", Button(ui, "PlaneFindTutorial", "Move the device to find the floor").gameObject);
            Set(manager, "placerHighlight", Node("PlacerHighlight", placer.transform, Vector3.zero));
            Set(ar.GetComponent<SwitchARVR>(), "showInArMode", new[] { origin, ui.gameObject });
            Set(ar.GetComponent<SwitchARVR>(), "showInVrMode", simulationCamera);
            return manager;
        }

        // A toggle with its localized label, the same off and on.
        private static T Labelled<T>(Transform parent, string name, string key) where T : Component
        {
            var toggle = Ui<T>(parent, name);
            WorkflowsScene.Key(Ui<LocalizedText>(toggle.transform, "Label", typeof(TextMeshProUGUI), typeof(TextMeshProTextAdapter)), "_translation", key);
            WorkflowsScene.Key(toggle, "_offTranslation", key);
            WorkflowsScene.Key(toggle, "_onTranslation", key);
            return toggle;
        }

        // The PDF tab's template: an ALRAREL tool button showing the file's name, its toggle the one in the tab group.
        private static void PdfTab(GameObject go)
        {
            go.AddComponent<RectTransform>();
            var view = go.AddComponent<PDFToggleButtonItemView>();
            var button = new GameObject("ToolButton");
            button.transform.SetParent(go.transform, false);
            ALRAREL_Prefabs.ToolButton(button);
            Set(view, "_showHidePDFRenderer", button.GetComponent<Toggle>());
            Set(view, "_alrarelToolButton", button.GetComponent<ALRAREL_ToolButton>());
            go.AddComponent<PdfToggleWiring>();
        }

        // A waypoint's template: a world-space canvas with the button facing the camera.
        private static void WayPoint(GameObject go)
        {
            go.AddComponent<RectTransform>().localScale = 0.005f * Vector3.one;
            go.AddComponent<Canvas>().renderMode = RenderMode.WorldSpace;
            var view = go.AddComponent<WayPointView>();
            Set(view, "_autoHide", false);
            Set(view, "_button", Button(go.transform, "Button", "Waypoint").transform);
        }
    }

    // Stands in for the AR device's camera: the floor in front of it (1.5 m down, 2 m ahead) is detected once the plane
    // manager has looked for planes for a second.
    internal sealed class FloorDetection : MonoBehaviour
    {
        private float _looking;

        private void Update()
        {
            var planes = GetComponent<ARPlaneManager>();
            _looking = planes.enabled && planes.trackables.count == 0 ? _looking + Time.deltaTime : 0f;
            if (_looking > 1f) planes.AddDetectedPlane(new Vector3(0f, -1.5f, 2f), Quaternion.identity, new Vector2(4f, 4f));
        }
    }

    // Stands in for the PDF tab template's inspector wiring: its tool button's toggle value goes to the item view (at
    // Start, as the tool button's Awake clears its toggle's runtime listeners; Unity keeps the inspector's persistent one).
    internal sealed class PdfToggleWiring : MonoBehaviour
    {
        private void Start() => GetComponentInChildren<ALRAREL_ToolButton>().GetComponent<Toggle>().onValueChanged.AddListener(GetComponent<PDFToggleButtonItemView>().HandleToggleValueChanged);
    }
}
