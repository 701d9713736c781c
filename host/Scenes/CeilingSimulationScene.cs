// The CeilingSimulation scene (the ceiling product's simulation feature and its workflows): the ceiling system with its
// ceiling-mounted C-arm (its two arm links are BioIK joints) and the table, the Siemens and Magnus control units (the
// Magnus one inactive until the table configuration switches it on) with the controller that runs foot-pedal commands,
// and the device display's pages. The axes' device keys (ceiling, table) and axis keys are those of the product's axes.json.
using UnityEngine;
using UnityEngine.SceneManagement;
using BioIK;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class CeilingSimulationScene
    {
        internal const string Name = "CeilingSimulation";

        internal static void Build(Scene scene)
        {
            var installer = Context();
            var systemNode = new GameObject("CeilingSystem");
            var siemens = new GameObject("ControlUnitSiemens").AddComponent<CeilingController>();
            var magnus = new GameObject("ControlUnitMagnus").AddComponent<CeilingController>();

            var system = systemNode.AddComponent<CeilingSystem>();
            Scheduler(system);
            ViewCamera();
            Table(systemNode.transform, Vector3.zero);
            CeilingArm(systemNode.transform);

            var camera = TouchCamera(null);
            ControlUnit(siemens, system, camera, false);
            ControlUnit(magnus, system, camera, true);
            magnus.gameObject.SetActive(false);
            var display = Display(null, siemens, BiplaneSystemPosition.HeadSide, BiplaneSystemPosition.LeftSide, BiplaneSystemPosition.PatientTransfer);

            Controllers(installer, siemens, magnus);
            var imp = new GameObject("ControllerImp").AddComponent<ControllerImp>();
            Set(imp, "_siemens_controller", siemens);
            Set(imp, "_magnus_controller", magnus);
            StartUp(system, TableConfiguration(systemNode.transform, siemens.gameObject, magnus.gameObject),
                () => DisplayController(display, magnus.gameObject.activeSelf ? magnus : siemens));
        }

        // A rack along the table carries the swivelling arm; its two links are BioIK joints (limited to ±90°, the
        // second following the first) above the C-arm's roll, angulation and detector rotation.
        private static void CeilingArm(Transform parent)
        {
            var node = new GameObject("CeilingArm");
            node.transform.SetParent(parent, false);
            node.transform.localPosition = new Vector3(0f, 2.4f, 0f);
            node.AddComponent<BioIK.BioIK>();
            var arm = node.AddComponent<IconoCelingArm>();
            var longitudinal = Translation(node.transform, "Longitudinal", new Vector3(-1f, 0f, 0f), "ceiling-longitudinal", Vector3.right, 2f, 0.62f, 0.1f);
            var swivel = Rotation(longitudinal.transform, "Swivel", Vector3.zero, "ceiling-rotation", Vector3.up, 0f, 360f, 0.5f, 20f, true);
            var link = Joint(swivel.transform, "Pnt_C_04_ArmParts_003", new Vector3(0f, -0.3f, 0f));
            link = Joint(link, "Pnt_C_05_ArmParts_004", new Vector3(0.4f, 0f, 0f));
            var laoRao = Rotation(link, "LaoRao", new Vector3(0f, -0.4f, 0f), "ceiling-arc", Vector3.forward, -110f, 240f, 0.4587f, 10f);
            var cranCaud = Rotation(laoRao.transform, "CranCaud", Vector3.zero, "ceiling-angulation", Vector3.right, -45f, 90f, 0.5f, 10f);
            var detector = Rotation(cranCaud.transform, "Detector", new Vector3(0f, -0.9f, 0f), "ceiling-detector-rotation", Vector3.up, -180f, 360f, 0.5f, 30f);
            Set(arm, "LongitudinalAxis", longitudinal);
            Set(arm, "SwivelAxis", swivel);
            Set(arm, "LaoRaoAxis", laoRao);
            Set(arm, "CranCaudAxis", cranCaud);
            Set(arm, "DetectorAxis", detector);
            Category(arm, "ceiling", longitudinal, swivel, laoRao, cranCaud, detector);
        }

        private static Transform Joint(Transform parent, string name, Vector3 position)
        {
            var joint = Add<BioJoint>(name, parent, position);
            joint.X.Enabled = true;
            joint.X.LowerLimit = -90;
            joint.X.UpperLimit = 90;
            return joint.transform;
        }

        // The control unit's arm sticks (the toggle turns the left one to swivel and longitudinal), table stick and
        // buttons on the panel, and the mapping of its table side (the Magnus table runs the other way round).
        private static void ControlUnit(CeilingController controller, CeilingSystem system, Camera camera, bool magnus)
        {
            var panel = ArmControlUnit(controller, system, camera);
            StepCameras(panel);
            Set(controller, "_ArmTableLinkToggle", Toggle(panel, "ArmTableLink", new Vector3(0f, 0.15f, 0f)));

            var mapping = new CeilingControlMapping();
            Map(mapping, "_armCranCaud", CeilingManualMovement.ArmRollCranCaud);
            Map(mapping, "_armLaoRao", CeilingManualMovement.ArmRollLaoRao);
            Map(mapping, "_armSwivel", CeilingManualMovement.ArmRollSwivel);
            Map(mapping, "_armDetector", CeilingManualMovement.None);
            Map(mapping, "_armLongitudinal", CeilingManualMovement.ArmTranslateLongitudinal);
            Map(mapping, "_tableX", CeilingManualMovement.TableTranslateX, magnus);
            Map(mapping, "_tableY", CeilingManualMovement.TableTranslateZ, !magnus);
            Map(mapping, "_tableUp", CeilingManualMovement.TableHeight);
            Map(mapping, "_tableDown", CeilingManualMovement.TableHeight, true);
            Set(controller, "_mappings", mapping);
        }

        private static void Map(CeilingControlMapping mapping, string field, CeilingManualMovement movement, bool inverted = false)
        {
            var setting = new CeilingManualMovementSetting();
            Set(setting, "_movement", movement);
            Set(setting, "_inverted", inverted);
            Set(mapping, field, setting);
        }
    }
}
