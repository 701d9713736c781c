// The Products scene, loaded by ProductSectionState beside Main (its context names Main's as its parent): its context
// with the products installer and the item templates (prefabs), the model that runs its states, the product list
// (items with start, download, update and remove buttons, version, licence note, the download's filled progress bar)
// and the training list (the System Introduction first).
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.ALRAREL.Components;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.UI.Equipment;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;
using static Zallabex.TrainingApp.Host.Scenes.WorkflowsScene;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class ProductsScene
    {
        internal const string Name = "Products";

        internal static void Build(Scene scene)
        {
            var context = new GameObject("SceneContext").AddComponent<SceneContext>();
            context.ParentContractNames = new[] { MainScene.Name };
            var installer = context.gameObject.AddComponent<ProductsInstaller>();
            Set(installer, "_productSelectionItemViewTemplate", Prefab<ProductSelectionItemView>(item =>
            {
                Set(item, "_licenseInfo", Child<TextMeshProUGUI>(item.transform, "LicenseInfo").gameObject);
                Ui<ProgressBar>(item, "_loadingProgress", bar => Ui<Image>(bar, "_fill", fill => fill.type = Image.Type.Filled));
            }));
            // A training's title is a Unity UI text, which SetTrainingSelectionOrder reads to put the System Introduction first.
            Set(installer, "_trainingSelectionItemViewTemplate", Prefab<TrainingSelectionItemView>(item =>
            {
                var title = Child<ImmediateLocalizedText>(item.transform, "title", typeof(Text), typeof(UnityTextAdapter));
                Set(item, "_title", title);
                var order = title.gameObject.AddComponent<SetTrainingSelectionOrder>();
                Set(order, "label", title.GetComponent<Text>());
                Set(order, "trainingItem", item.transform);
            }));
            new GameObject("ProductsModel").AddComponent<ProductsModel>();

            var canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
            Child<ProductSelectionView>(canvas, "ProductSelection", view =>
                Set(view, "_refreshBtnObject", Child<Button>(view.transform, "Refresh").gameObject));
            Child<TrainingSelectionView>(canvas, "TrainingSelection");
        }
    }
}
