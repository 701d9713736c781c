// The MultitomRaxSimulation scene: the Multitom Rax system (a ceiling-mounted tube with its collimator and a detector
// robot) and the table, its control unit (unit toggles pick what the direction and rotation buttons move) and the
// device display. The device key is multitom, the table's is table.
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.XP.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Input;
using Zallabex.TrainingApp.UI.Simulation;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;
using Tube = Zallabex.TrainingApp.Content.XP.Simulation.MultitomRax_ToggleAxisMapping.Tube;
using Detector = Zallabex.TrainingApp.Content.XP.Simulation.MultitomRax_ToggleAxisMapping.Detector;
using Collimator = Zallabex.TrainingApp.Content.XP.Simulation.MultitomRax_ToggleAxisMapping.Collimator;
using Settings = Zallabex.TrainingApp.Content.XP.Simulation.MultitomRax_ManualSettings;

namespace Zallabex.TrainingApp.Host.Scenes
{
    /// <summary>
    /// Builds the Multitom Rax scene in code: the axis hierarchy, the control panel's toggles and
    /// buttons, and the mappings from those controls to axes.
    /// </summary>
    internal static class MultitomRaxSimulationScene
    {
        internal const string Name = "MultitomRaxSimulation";

        /// <summary>
        /// The order here is used twice: it sets each operation button's place on the panel, at x =
        /// -0.5 + 0.1 × index, so "_counterClockwiseBAxis" sits at -0.5 and "_moveDown" at 0.5; it
        /// is also the order of the list VirtualOperationView receives.
        /// </summary>
        private static readonly string[] Buttons =
        {
            "_counterClockwiseBAxis", "_clockwiseBAxis", "_counterClockwiseAAxis", "_clockwiseAAxis", "_smartMove",
            "_moveLeftX", "_moveRightX", "_moveRightY", "_moveLeftY", "_moveUp", "_moveDown"
        };

        internal static void Build(Scene scene)
        {
            // The context's installer is kept until the end, when Controllers gets it together
            // with the controller.
            var installer = Context();
            var systemNode = new GameObject("MultitomRaxSystem");
            var controller = new GameObject("ControlUnit").AddComponent<MultitomRaxController>();
            var system = systemNode.AddComponent<MultitomRaxSystem>();
            Scheduler(system);
            ViewCamera();
            Table(systemNode.transform, Vector3.zero);
            // Table and device are both parented to the system's node, so moving that node carries
            // the whole setup.
            Device(systemNode.transform);
            ControlUnit(controller, system);
            // Display gets null as its first argument and the controller, and no position list,
            // unlike the floor scene's call.
            Display(null, controller);
            Controllers(installer, controller, controller);
            // StartUp runs last, after every axis, toggle, button and mapping has been assigned to
            // its component.
            StartUp(system);
        }

        // The tube hangs from ceiling rails (yellow along the table, green across it, height down) and turns about its
        // A (vertical) and B axes; the collimator's four blades open in pairs; the detector robot moves the same way
        // and turns about RLA and RTA.
        private static void Device(Transform parent)
        {
            // The device node sits 2.6 up. The detector rails below are offset by the same 2.6
            // downward, so the robot starts back at the device's parent height.
            var device = Add<MultitomRaxDevice>("MultitomRax", parent, new Vector3(0f, 2.6f, 0f));
            // Each tube axis is parented to the previous axis's transform. Moving yellow therefore
            // carries green, height, A, B and the four blades with it.
            var tubeYellow = Translation(device.transform, "TubeYellow", new Vector3(0f, 0f, -1f), "tube-yellow", Vector3.forward, 2f, 0.5f, 0.2f);
            var tubeGreen = Translation(tubeYellow.transform, "TubeGreen", new Vector3(-1f, 0f, 0f), "tube-green", Vector3.right, 2f, 0.5f, 0.2f);
            var tubeHeight = Translation(tubeGreen.transform, "TubeHeight", Vector3.zero, "tube-height", Vector3.down, 1.2f, 0.5f, 0.1f);
            var tubeA = Rotation(tubeHeight.transform, "TubeA", Vector3.zero, "tube-a", Vector3.up, -180f, 360f, 0.5f, 20f);
            var tubeB = Rotation(tubeA.transform, "TubeB", Vector3.zero, "tube-b", Vector3.right, -90f, 180f, 0.5f, 20f);
            var blades = new TranslationAxis[4];
            // Blades 0 and 1 move along forward and 2 and 3 along right. Even indices take the
            // positive sign and odd the negative: i = 1 gives forward × -1 and i = 2 gives right ×
            // 1. All four hang 0.2 below the B axis.
            for (var i = 0; i < 4; i++)
            {
                var direction = (i < 2 ? Vector3.forward : Vector3.right) * (i % 2 == 0 ? 1f : -1f);
                blades[i] = Translation(tubeB.transform, "Blade" + i, Vector3.down * 0.2f, "collimator-" + i, direction, 0.1f, 0.5f, 0.05f);
            }

            // The detector chain is rooted on the device, not on the tube, so tube and detector
            // move independently. Its height axis runs along Vector3.up, where the tube's runs
            // down.
            var detectorYellow = Translation(device.transform, "DetectorYellow", new Vector3(0f, -2.6f, -1f), "detector-yellow", Vector3.forward, 2f, 0.5f, 0.2f);
            var detectorGreen = Translation(detectorYellow.transform, "DetectorGreen", new Vector3(-1f, 0f, 0f), "detector-green", Vector3.right, 2f, 0.5f, 0.2f);
            var detectorHeight = Translation(detectorGreen.transform, "DetectorHeight", new Vector3(0f, 0.3f, 0f), "detector-height", Vector3.up, 1.5f, 0.5f, 0.1f);
            var rla = Rotation(detectorHeight.transform, "DetectorRla", Vector3.zero, "detector-rla", Vector3.forward, -90f, 180f, 0.5f, 20f);
            var rta = Rotation(rla.transform, "DetectorRta", Vector3.zero, "detector-rta", Vector3.up, -90f, 180f, 0.5f, 20f);
            Set(device, "YellowAxis_Tube", tubeYellow);
            Set(device, "GreenAxis_Tube", tubeGreen);
            Set(device, "Height_Tube", tubeHeight);
            Set(device, "AAxis_Tube", tubeA);
            Set(device, "BAxis_Tube", tubeB);
            // Each blade goes to the field matching its sign: even blades, which open in the
            // positive direction, take the Pos fields, and odd blades take the Neg fields.
            Set(device, "LongitudinalAxis_CollimatorPos", blades[0]);
            Set(device, "LongitudinalAxis_CollimatorNeg", blades[1]);
            Set(device, "TransversalAxis_CollimatorPos", blades[2]);
            Set(device, "TransversalAxis_CollimatorNeg", blades[3]);
            Set(device, "YellowAxis_Detector", detectorYellow);
            Set(device, "GreenAxis_Detector", detectorGreen);
            Set(device, "Height_Detector", detectorHeight);
            Set(device, "RLAAxis_Detector", rla);
            Set(device, "RTA_Axis", rta);
            // All 14 axes go under the "multitom" key: five tube axes, four blades and five
            // detector axes.
            Category(device, "multitom", tubeYellow, tubeGreen, tubeHeight, tubeA, tubeB, blades[0], blades[1], blades[2], blades[3],
                     detectorYellow, detectorGreen, detectorHeight, rla, rta);
        }

        // The selection area's unit toggles (one on at a time) and the operation area's buttons, with the mapping of
        // each unit's buttons to its axes.
        private static void ControlUnit(MultitomRaxController controller, MultitomRaxSystem system)
        {
            var panel = controller.transform;
            panel.position = PanelPosition;
            Set(controller, "_system", system);
            Set(controller, "_homeButton", Button(panel, "Home", new Vector3(0f, 0.3f, 0f)));
            // The unit toggles sit in one row at y 0.2, at x -0.6, -0.4, -0.2 and 0. Each is named
            // after its field without the underscore, so "_tubeUnit" becomes "tubeUnit".
            var units = new[] { "_tubeUnit", "_detectorUnit", "_patientTable", "_collimatorUnit" };
            var toggles = new System.Collections.Generic.List<VirtualToggle>();
            for (var i = 0; i < units.Length; i++)
            {
                toggles.Add(Toggle(panel, units[i].TrimStart('_'), new Vector3(-0.6f + 0.2f * i, 0.2f, 0f)));
                Set(controller, units[i], toggles[i]);
            }

            // These three toggles are set on the controller but are not added to the toggle list.
            // The manager below therefore covers only the four unit toggles.
            foreach (var field in new[] { "_centerLock", "_sidTracking", "_parkingPosition" })
            {
                Set(controller, field, Toggle(panel, field.TrimStart('_'), new Vector3(0.4f, 0.2f, 0f)));
            }

            // The manager sits on the panel itself and gets the unit toggles in their list order.
            // The controller then reaches the toggles through it.
            var manager = panel.gameObject.AddComponent<VirtualToggleManager>();
            Set(manager, "_toggleButtons", toggles);
            Set(controller, "_toggleButtons", manager);

            var operations = new System.Collections.Generic.List<VirtualButton>();
            for (var i = 0; i < Buttons.Length; i++)
            {
                operations.Add(Button(panel, Buttons[i].TrimStart('_'), new Vector3(-0.5f + 0.1f * i, -0.2f, 0f)));
                Set(controller, Buttons[i], operations[i]);
            }

            // The operation view's node is made with a RectTransform so that an Image can be added
            // as its target image. It sits 0.4 below the panel's origin.
            var view = Node("Operation", panel, new Vector3(0f, -0.4f, 0f), typeof(RectTransform)).AddComponent<VirtualOperationView>();
            Set(view, "_operationButtons", operations);
            Set(view, "_targetImage", view.gameObject.AddComponent<Image>());

            var tube = new MultitomRaxTubeControlMapping();
            // Each entry names a settings field, the tube axis it drives, and a flag. The flag is
            // true only on the second entry of each pair, the Neg or anticlockwise one, and both
            // entries of a pair name the same axis.
            Map<Settings.MultitomRax_ManualSettings_Tube, Tube>(tube, ("_yellowAxisPos", Tube.YellowAxisTube, false), ("_yellowAxisNeg", Tube.YellowAxisTube, true),
                ("_greenAxisPos", Tube.GreenAxisTube, false), ("_greenAxisNeg", Tube.GreenAxisTube, true), ("_heightpos", Tube.HeightTube, false),
                ("_heightneg", Tube.HeightTube, true), ("_aAxisClockwise", Tube.AAxisTube, false), ("_aAxisAntiClockwise", Tube.AAxisTube, true),
                ("_bAxisClockwise", Tube.BAxisTube, false), ("_bAxisAntiClockWise", Tube.BAxisTube, true));
            var detector = new MultitomRaxDetectorControlMapping();
            // Unlike the tube's mapping, the height pair here has its flags the other way round:
            // _heightpos is true and _heightneg is false.
            Map<Settings.MultitomRax_ManualSettings_Detector, Detector>(detector, ("_yellowAxisPos", Detector.YellowAxisDetector, false),
                ("_yellowAxisNeg", Detector.YellowAxisDetector, true), ("_greenAxisPos", Detector.GreenAxisDetector, false),
                ("_greenAxisNeg", Detector.GreenAxisDetector, true), ("_heightpos", Detector.HeightDetector, true), ("_heightneg", Detector.HeightDetector, false),
                ("_rlaAxisClockwise", Detector.RlaAxisDetector, false), ("_rlaAxisAntiClockwise", Detector.RlaAxisDetector, true),
                ("_rtaAxisClockwise", Detector.RtaAxisDetector, false), ("_rtaAxisAntiClockwise", Detector.RtaAxisDetector, true));
            var table = new MultitomRaxTableControlMapping();
            // The table toggle maps only the height pair, so table height is the only table motion
            // set up through this panel.
            Map<Settings.MultitomRax_ManualSettings_Table, MultitomRax_ToggleAxisMapping.Table>(table, ("_tableHeightPos", MultitomRax_ToggleAxisMapping.Table.TableHeight, false),
                ("_tableHeightNeg", MultitomRax_ToggleAxisMapping.Table.TableHeight, true));
            var collimator = new MultitomRaxCollimatorControlMapping();
            // The collimator has one entry per blade pair, each with the flag false, and no
            // separate positive and negative fields.
            Map<Settings.MultitomRax_ManualSettings_Collimator, Collimator>(collimator, ("_longitudinalAxis", Collimator.LongitudinalAxisCollimator, false),
                ("_transversalAxis", Collimator.TransversalAxisCollimator, false));
            // Each unit's mapping is stored on the controller under its own field, one for each of
            // the four unit toggles.
            Set(controller, "_tubeMapping", tube);
            Set(controller, "_detectorMapping", detector);
            Set(controller, "_tableMapping", table);
            Set(controller, "_collimatorMapping", collimator);
        }
    }
}
