// The BiplaneSimulation scene (the biplane product's simulation feature and its workflows): the biplane system with its
// floor arm (plane A), ceiling arm (plane B) and table, the Siemens and Magnus control units (the Magnus one inactive
// until the table configuration switches it on) with the controller that runs foot-pedal commands, the device
// display's pages, and the AR part that places the system on the detected floor. The axes' device keys (floor, ceiling,
// table) and axis keys are those of the product's axes.json.
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Content.Biplanar.Simulation;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class BiplaneSimulationScene
    {
        internal const string Name = "BiplaneSimulation";

        // Lengths of the floor arm's two swivelling links.
        private const float LowerLink = 0.8f, UpperLink = 0.8f;

        internal static void Build(Scene scene)
        {
            var installer = Context();
            var systemNode = new GameObject("BiplaneSystem");
            var siemensUnit = new GameObject("ControlUnitSiemens");
            var magnusUnit = new GameObject("ControlUnitMagnus");
            var siemens = siemensUnit.AddComponent<BiplaneController>();
            var magnus = magnusUnit.AddComponent<BiplaneController>();

            var system = systemNode.AddComponent<BiplaneSystem>();
            Scheduler(system);
            ViewCamera();
            Table(systemNode.transform, Vector3.zero);
            FloorArm(systemNode.transform);
            CeilingArm(systemNode.transform);

            var camera = TouchCamera(null);
            ControlUnit(siemens, system, camera, false);
            ControlUnit(magnus, system, camera, true);
            magnusUnit.SetActive(false);
            var display = Display(null, siemens, BiplaneSystemPosition.HeadSide, BiplaneSystemPosition.LeftSide, BiplaneSystemPosition.PatientTransfer);

            Controllers(installer, siemens, magnus);
            var imp = new GameObject("ControllerImp").AddComponent<ControllerImp>();
            Set(imp, "_siemens_controller", siemens);
            Set(imp, "_magnus_controller", magnus);
            // The AR part as the site viewer's, its interface on a canvas of its own; outside AR (and once the position
            // is submitted) the simulation's tutorial interface shows.
            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            var ar = SiteViewerScene.AR<BiplanarARManager>(systemNode, "system", canvas);
            Set(ar, "_tutorialUI", SectionParts.Panel(canvas, "TutorialUI").gameObject);
            StartUp(system, TableConfiguration(systemNode.transform, siemensUnit, magnusUnit),
                () => DisplayController(display, magnusUnit.activeSelf ? magnus : siemens));
        }

        // Two links swivelling about the vertical carry the C-arm; the virtual x/z axes place its centre, which the
        // arm turns into the links' angles. The column below collides with the table top pushed too far to the head.
        internal static void FloorArm(Transform parent)
        {
            var arm = Add<IconoFloorArm>("FloorArm", parent, new Vector3(1.4f, 0f, -0.8f));
            Node("Column", arm.transform, new Vector3(0.1f, 0.55f, 0.3f)).AddComponent<BoxCollider>().size = new Vector3(0.4f, 1.1f, 0.6f);
            var lower = Rotation(arm.transform, "LowerSwivel", new Vector3(0f, 0.2f, 0f), "floor-swivel-lower", Vector3.up, 0f, 360f, 0f, 30f, true);
            var upper = Rotation(lower.transform, "UpperSwivel", LowerLink * new Vector3(0.6018f, 0f, 0.7986f), "floor-swivel-upper", Vector3.up, 0f, 360f, 0f, 30f, true);
            var arc = Rotation(upper.transform, "ArcRotation", new Vector3(-UpperLink, 0.6f, 0f), "floor-arc", Vector3.forward, -60f, 120f, 0.5f, 10f);
            var tilt = Rotation(arc.transform, "ArcTilt", Vector3.zero, "floor-rotation", Vector3.up, -180f, 360f, 0.5f, 20f);
            var sensor = Translation(tilt.transform, "SensorTranslation", new Vector3(0f, 0.4f, 0f), "floor-detector", Vector3.down, 0.3f, 0.5f, 0.05f);
            var sensorRotation = Rotation(sensor.transform, "SensorRotation", Vector3.zero, "floor-detector-rotation", Vector3.up, 0f, 360f, 0f, 30f, true);
            var x = Virtual(arm.transform, "XTranslation", "floor-x", 0.5f, 0.1f);
            var z = Virtual(arm.transform, "ZTranslation", "floor-z", 0.5f, 0.1f);
            Set(arm, "lowerYRotationAxis", lower);
            Set(arm, "upperYRotationAxis", upper);
            Set(arm, "arcRotation", arc);
            Set(arm, "arcTilt", tilt);
            Set(arm, "sensorTranslation", sensor);
            Set(arm, "sensorRotation", sensorRotation);
            Set(arm, "xTranslation", x);
            Set(arm, "zTranslation", z);
            UnlockDelay(arm);
            Category(arm, "floor", arc, tilt, sensor, x, z);
        }

        // A rack along the table carries the C-arm, which swivels about the vertical and rolls in three arcs; it is
        // inside (over the table) while its arcs are short of the marker.
        private static void CeilingArm(Transform parent)
        {
            var arm = Add<BiplaneCeilingArm>("CeilingArm", parent, new Vector3(0f, 2.2f, 0f));
            Set(arm, "insideMarker", Node("InsideMarker", arm.transform, new Vector3(0.9f, 0f, 0f)).transform);
            var rack = Translation(arm.transform, "Rack", new Vector3(-1f, 0f, 0f), "ceiling-longitudinal", Vector3.right, 2f, 0.5f, 0.1f);
            var yaw = Rotation(rack.transform, "YRotation", Vector3.zero, "ceiling-rotation", Vector3.up, -90f, 360f, 0.25f, 20f, true);
            var outer = Rotation(yaw.transform, "OuterArc", Vector3.zero, "ceiling-arc-outer", Vector3.forward, -40f, 80f, 0.5f, 10f);
            var middle = Rotation(outer.transform, "MiddleArc", Vector3.zero, "ceiling-arc-middle", Vector3.forward, -40f, 80f, 0.5f, 10f);
            var inner = Rotation(middle.transform, "InnerArc", Vector3.zero, "ceiling-arc-inner", Vector3.forward, -40f, 80f, 0.5f, 10f);
            var outerSensor = Translation(inner.transform, "OuterSensor", new Vector3(0f, -0.3f, 0f), "ceiling-tube", Vector3.up, 0.2f, 0.5f, 0.05f);
            var innerSensor = Translation(inner.transform, "InnerSensor", new Vector3(0f, -1.2f, 0f), "ceiling-detector", Vector3.down, 0.2f, 0.5f, 0.05f);
            var sensorRotation = Rotation(innerSensor.transform, "SensorRotation", Vector3.zero, "ceiling-detector-rotation", Vector3.up, 0f, 360f, 0f, 30f, true);
            Set(arm, "rackTranslation", rack);
            Set(arm, "yRotation", yaw);
            Set(arm, "outerArcRotation", outer);
            Set(arm, "middleArcRotation", middle);
            Set(arm, "innerArcRotation", inner);
            Set(arm, "outerSensorTranslation", outerSensor);
            Set(arm, "innerSensorTranslation", innerSensor);
            Set(arm, "sensorRotation", sensorRotation);
            UnlockDelay(arm);
            Category(arm, "ceiling", rack, yaw, outer, middle, inner, outerSensor, innerSensor);
        }

        // The control unit's sticks, toggles and buttons on the panel, and the mapping of its table side (the Magnus
        // table runs the other way round).
        private static void ControlUnit(BiplaneController controller, BiplaneSystem system, Camera camera, bool magnus)
        {
            var panel = controller.transform;
            panel.position = PanelPosition;
            StepCameras(panel);
            Set(controller, "_system", system);
            Set(controller, "_homeButton", Button(panel, "Home", new Vector3(0f, 0.3f, 0f)));
            Set(controller, "joinArcsToggle", Toggle(panel, "JoinArcs", new Vector3(0f, 0.15f, 0f)));
            foreach (var side in new[] { "left", "right" })
            {
                var x = side == "left" ? -0.6f : 0.6f;
                var stick = side == "left" ? "LeftStick" : "RightStick";
                Set(controller, side + "Stick", Joystick(panel, stick, new Vector3(x, 0f, 0f), camera));
                Set(controller, side + "StickToggle", Toggle(panel, stick + "Toggle", new Vector3(x, 0.2f, 0f)));
                Set(controller, side + "StickUp", Button(panel, stick + "Up", new Vector3(x + 0.2f, 0.1f, 0f)));
                Set(controller, side + "StickDown", Button(panel, stick + "Down", new Vector3(x + 0.2f, -0.1f, 0f)));
            }

            Set(controller, "tableStick", Joystick(panel, "TableStick", new Vector3(0f, -0.5f, 0f), camera));
            Set(controller, "tableUp", Button(panel, "TableUp", new Vector3(0.2f, -0.4f, 0f)));
            Set(controller, "tableDown", Button(panel, "TableDown", new Vector3(0.2f, -0.6f, 0f)));

            var mapping = new BiplaneControlMapping();
            Map(mapping, "_leftX", BiplaneManualMovement.ArcBTranslate);
            Map(mapping, "_leftY", BiplaneManualMovement.ArcBRoll);
            Map(mapping, "_leftPressedX", BiplaneManualMovement.ArcBYaw);
            Map(mapping, "_leftPressedY", BiplaneManualMovement.ArcBRoll);
            Map(mapping, "_leftUp", BiplaneManualMovement.ArcBSensorTranslate);
            Map(mapping, "_leftDown", BiplaneManualMovement.ArcBSensorTranslate, true);
            Map(mapping, "_rightX", BiplaneManualMovement.ArcATranslateX);
            Map(mapping, "_rightY", BiplaneManualMovement.ArcARollX);
            Map(mapping, "_rightPressedX", BiplaneManualMovement.ArcATranslateZ);
            Map(mapping, "_rightPressedY", BiplaneManualMovement.ArcARollZ);
            Map(mapping, "_rightUp", BiplaneManualMovement.ArcASensorTranslate);
            Map(mapping, "_rightDown", BiplaneManualMovement.ArcASensorTranslate, true);
            foreach (var side in new[] { "_left", "_right" })
            {
                Map(mapping, side + "JoinedX", BiplaneManualMovement.SyncedTranslateX);
                Map(mapping, side + "JoinedY", BiplaneManualMovement.SyncedRotation);
                Map(mapping, side + "JoinedPressedX", BiplaneManualMovement.SyncedTranslateX);
                Map(mapping, side + "JoinedPressedY", BiplaneManualMovement.SyncedRotation);
            }

            Map(mapping, "_tableX", BiplaneManualMovement.TableTranslateX, magnus);
            Map(mapping, "_tableY", BiplaneManualMovement.TableTranslateZ, !magnus);
            Map(mapping, "_tableUp", BiplaneManualMovement.TableHeight);
            Map(mapping, "_tableDown", BiplaneManualMovement.TableHeight, true);
            Set(controller, "rightStandingInputMapping", mapping);
        }

        private static void Map(BiplaneControlMapping mapping, string field, BiplaneManualMovement movement, bool inverted = false)
        {
            var setting = new BiplaneManualMovementSetting();
            Set(setting, "_movement", movement);
            Set(setting, "_inverted", inverted);
            Set(mapping, field, setting);
        }
    }
}
