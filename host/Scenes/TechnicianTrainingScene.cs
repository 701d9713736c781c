// The TechnicianTraining scene, loaded by TechnicianTrainingSectionState as a child of the Main scene's context: its
// context with the technician-training installer (the package's content host from the settings), the model that runs
// its states, and the selection view: launch, download and update buttons, the download progress, the version.
using UnityEngine;
using UnityEngine.SceneManagement;
using Zallabex.ALRAREL.Components;
using Zallabex.TrainingApp.UI.TechnicianTraining;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SectionParts;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class TechnicianTrainingScene
    {
        internal const string Name = "TechnicianTraining";

        internal static void Build(Scene scene)
        {
            var context = new GameObject("SceneContext", typeof(SceneContext));
            context.AddComponent<TechnicianTrainingInstaller>();
            Engine.FillSerializedFields(context);
            new GameObject("TechnicianTrainingModel").AddComponent<TechnicianTrainingModel>();

            var view = Panel(Canvas(), "TechnicianTrainingSelection").gameObject.AddComponent<TechnicianTrainingSelectionView>();
            var menu = Panel(view.transform, "SelectionMenu");
            Set(view, "_selectionMenu", menu.gameObject);
            Set(view, "_loadingScreen", Panel(view.transform, "LoadingScreen").gameObject);
            Set(view, "_launchButton", Button(menu, "Launch", "Launch"));
            Set(view, "_downloadButton", Button(menu, "Download", "Download"));
            var update = Button(menu, "Update", "Update");
            update.gameObject.SetActive(false);
            Set(view, "_updateButton", update);
            Set(view, "_version", Ui<UnityEngine.UI.Text>(menu, "Version"));
            Set(view, "_loadingProgress", Ui<ProgressBar>(menu, "Progress"));
        }
    }
}
