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

        internal static void Build(Scene scene)
        {
            var installer = Context();
            var systemNode = new GameObject("FloorSystem");
            var controller = new GameObject("ControlUnit").AddComponent<FloorController>();
            var system = systemNode.AddComponent<FloorSystem>();
            Scheduler(system);
            ViewCamera();
            Table(systemNode.transform, Vector3.zero);
            BiplaneSimulationScene.FloorArm(systemNode.transform);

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
    }
}
