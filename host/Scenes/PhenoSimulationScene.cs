// The PhenoSimulation scene (the pheno product's simulation feature): the pheno system with its robot-held C-arm and the
// table, its control unit (the arm stick rolls and angulates, its toggle turns it to the x translation and the swivel;
// the right stick translates, its buttons raise and lower the arm; the link toggle moves arm and table in height together)
// and the device display's pages. The device keys are pheno and table.
using UnityEngine;
using UnityEngine.SceneManagement;
using BioIK;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class PhenoSimulationScene
    {
        internal const string Name = "PhenoSimulation";

        internal static void Build(Scene scene)
        {
            var installer = Context();
            var systemNode = new GameObject("PhenoSystem");
            var controller = new GameObject("ControlUnit").AddComponent<PhenoController>();
            var system = systemNode.AddComponent<PhenoSystem>();
            Scheduler(system);
            ViewCamera();
            Table(systemNode.transform, Vector3.zero);
            PhenoArm(systemNode.transform);

            var panel = ArmControlUnit(controller, system, TouchCamera(null));
            Set(controller, "_armUpRight", Button(panel, "ArmUpRight", new Vector3(0.8f, 0.1f, 0f)));
            Set(controller, "_armDownRight", Button(panel, "ArmDownRight", new Vector3(0.8f, -0.1f, 0f)));
            Set(controller, "_ArmTableLinkToggle", Toggle(panel, "ArmTableLink", new Vector3(0f, 0.15f, 0f)));
            var mapping = new PhenoControlMapping();
            Map<PhenoManualMovementSetting, PhenoManualMovement>(mapping, ("_armX", PhenoManualMovement.ArmRollZ, false),
                ("_armY", PhenoManualMovement.ArmRollX, false), ("_armSwivel", PhenoManualMovement.Swivel, false),
                ("_armPressedX", PhenoManualMovement.ArmTranslateX, false), ("_armPressedY", PhenoManualMovement.ArmTranslateZ, false),
                ("_armUp", PhenoManualMovement.ArmTranslateY, true), ("_armDown", PhenoManualMovement.ArmTranslateY, false),
                ("_tableX", PhenoManualMovement.TableTranslateX, false), ("_tableY", PhenoManualMovement.TableTranslateZ, true),
                ("_tableUp", PhenoManualMovement.TableHeight, false), ("_tableDown", PhenoManualMovement.TableHeight, true));
            Set(controller, "_mappings", mapping);
            Display(null, controller, BiplaneSystemPosition.HeadSide, BiplaneSystemPosition.LeftSide, BiplaneSystemPosition.PatientTransfer);

            Controllers(installer, controller, controller);
            StartUp(system);
        }

        // The robot places the C-arm across the floor (x, z) and in height (the arm turns the height axis's input round),
        // swivels it about the vertical, rolls and angulates it. Its joints are the BioIK segments the arm checks for their
        // limits (±90°).
        private static void PhenoArm(Transform parent)
        {
            var node = Node("PhenoArm", parent, Vector3.zero, typeof(BioIK.BioIK));
            var arm = node.AddComponent<IconoPhenoArm>();
            var link = node.transform;
            foreach (var name in new[] { "CTRL_A002", "CTRL_A003", "CTRL_A005_temp" })
            {
                var joint = Add<BioJoint>(name, link, new Vector3(0f, 0.3f, 0f));
                joint.X.Enabled = true;
                joint.X.LowerLimit = -90;
                joint.X.UpperLimit = 90;
                link = joint.transform;
            }

            var x = Translation(node.transform, "TranslationX", new Vector3(-1f, 0f, 0f), "pheno-x", Vector3.right, 2f, 0.5f, 0.1f);
            var z = Translation(x.transform, "TranslationZ", new Vector3(0f, 0f, -1f), "pheno-z", Vector3.forward, 2f, 0.5f, 0.1f);
            var y = Translation(z.transform, "TranslationY", new Vector3(0f, 0.9f, 0f), "pheno-height", Vector3.up, 0.6f, 0.167f, 0.05f);
            var swivel = Rotation(y.transform, "Swivel", Vector3.zero, "pheno-swivel", Vector3.up, 0f, 360f, 0.5f, 20f, true);
            var laoRao = Rotation(swivel.transform, "LaoRao", Vector3.zero, "pheno-arc", Vector3.forward, -120f, 240f, 0.5f, 10f);
            var cranCaud = Rotation(laoRao.transform, "CranCaud", Vector3.zero, "pheno-angulation", Vector3.right, -45f, 90f, 0.5f, 10f);
            Set(arm, "translationX", x);
            Set(arm, "translationZ", z);
            Set(arm, "translationY", y);
            Set(arm, "SwivelAxis", swivel);
            Set(arm, "LaoRaoAxis", laoRao);
            Set(arm, "CranCaudAxis", cranCaud);
            Category(arm, "pheno", x, z, y, swivel, laoRao, cranCaud);
        }
    }
}
