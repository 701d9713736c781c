// The FloorSimulation scene (the floor product's simulation feature): the floor system with its floor-mounted C-arm (built
// as the biplane's plane A) and the table, its control unit (the arm stick, whose toggle turns it from the x translation
// and roll to the z ones, the right stick, the sensor's and the table's buttons) and the device display's pages. The
// device keys are floor and table.
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class FloorSimulationScene
    {
        internal const string Name = "FloorSimulation";

        // Lengths of the floor arm's two swivelling links.
        private const float LowerLink = 0.8f, UpperLink = 0.8f;

        internal static void Build(Scene scene)
        {
            var installer = Context();
            var systemNode = new GameObject("FloorSystem");
            var controller = new GameObject("ControlUnit").AddComponent<FloorController>();
            var system = systemNode.AddComponent<FloorSystem>();
            Scheduler(system);
            Table(systemNode.transform, Vector3.zero);
            FloorArm(systemNode.transform);

            var panel = ArmControlUnit(controller, system, TouchCamera(null));
            Set(controller, "_armStickUp", Button(panel, "ArmStickUp", new Vector3(-0.4f, 0.1f, 0f)));
            Set(controller, "_armStickDown", Button(panel, "ArmStickDown", new Vector3(-0.4f, -0.1f, 0f)));
            var mapping = new FloorControlMapping();
            Map<FloorManualMovementSetting, FloorManualMovement>(mapping, ("_armX", FloorManualMovement.ArmTranslateX, false),
                ("_armY", FloorManualMovement.ArmRollX, false), ("_armPressedX", FloorManualMovement.ArmTranslateZ, false),
                ("_armPressedY", FloorManualMovement.ArmRollZ, false), ("_armUp", FloorManualMovement.ArmSensorTranslate, false),
                ("_armDown", FloorManualMovement.ArmSensorTranslate, true), ("_tableX", FloorManualMovement.TableTranslateX, false),
                ("_tableY", FloorManualMovement.TableTranslateZ, true), ("_tableUp", FloorManualMovement.TableHeight, false),
                ("_tableDown", FloorManualMovement.TableHeight, true));
            Set(controller, "_mappings", mapping);
            Display(null, controller, BiplaneSystemPosition.HeadSide, BiplaneSystemPosition.LeftSide, BiplaneSystemPosition.PatientTransfer);

            Controllers(installer, controller, controller);
            StartUp(system);
        }

        // Two links swivelling about the vertical carry the C-arm; the virtual x/z axes place its centre, which the arm
        // turns into the links' angles. The column below collides with the table top pushed too far to the head.
        private static void FloorArm(Transform parent)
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
            Category(arm, "floor", arc, tilt, sensor, x, z);
        }
    }
}
