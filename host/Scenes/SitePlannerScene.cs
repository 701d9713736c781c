// The SitePlanner scene, loaded by SitePlannerSectionState as a child of the Main scene's context: its context with the
// site planner installer (the site list's item template), the runner of its states, and on the canvas the context tiles
// (customer area with its refresh, sample sites, latest products, showcase sites), the sample-site categories (the
// catalogue's business units) and the site list with its search field.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.UI.SitePlanner;
using Zenject;
using static Zallabex.TrainingApp.Host.Scenes.SectionParts;
using static Zallabex.TrainingApp.Host.Scenes.SimulationParts;

namespace Zallabex.TrainingApp.Host.Scenes
{
    internal static class SitePlannerScene
    {
        internal const string Name = "SitePlanner";

        internal static void Build(Scene scene)
        {
            Set(new GameObject("SceneContext", typeof(SceneContext)).AddComponent<SitePlannerInstaller>(),
                "_siteSelectionItemViewTemplate", Engine.CreatePrefab("SiteSelectionItem", SiteItem).GetComponent<SiteSelectionItemView>());
            new GameObject("SitePlannerRunner").AddComponent<SitePlannerRunner>();
            var canvas = Canvas();

            var contexts = Panel(canvas, "Contexts").gameObject.AddComponent<SitePlannerContextSelectionView>();
            Set(contexts, "_launchCustomerAreaButton", Button(contexts.transform, "CustomerArea", "Customer area"));
            Set(contexts, "_customerAreaTileDescription", Ui<Text>(contexts.transform, "CustomerAreaDescription"));
            Set(contexts, "_refreshButton", Button(contexts.transform, "Refresh", "Refresh"));
            Set(contexts, "_launchSampleSitesButton", Button(contexts.transform, "SampleSites", "Sample sites"));
            Set(contexts, "_launchLatestProductsSitesButton", Button(contexts.transform, "LatestProducts", "Latest products"));
            Set(contexts, "_launchShowCaseSitesButton", Button(contexts.transform, "ShowCaseSites", "Showcase sites"));

            var categories = Panel(canvas, "Categories");
            var views = new[] { BusinessUnit.AT_Angiography, BusinessUnit.XP_Fluoroscopy }.Select(unit =>
            {
                var view = Panel(categories, unit.ToString()).gameObject.AddComponent<SitePlannerSamplesCategoryView>();
                Set(view, "_autoHide", false);
                view.CategoryBusinessUnit = unit;
                view.LaunchButton = Button(view.transform, "Launch", unit.ToString());
                return view;
            }).ToArray();
            Set(categories.gameObject.AddComponent<SitePlannerSamplesCategorySelectionView>(), "_categoryViews", views);

            var list = Panel(canvas, "Sites").gameObject.AddComponent<SiteSelectionView>();
            var search = Panel(Panel(list.transform, "Search"), "SearchField");
            foreach (var part in new[] { "Placeholder", "Text", "Icon", "Clear" }) Ui<TextMeshProUGUI>(search, part);
            Set(list, "_inputFieldContainer", search.parent.gameObject);
            Set(list, "_inputField", search.gameObject.AddComponent<InputField>());
            var items = Panel(list.transform, "Items");
            Set(list, "_itemContainer", items);
            Set(list, "_spinner", Panel(items, "Spinner").gameObject);
        }

        // The list's item template: thumbnail, title, description, version, licence text, the start, download, update
        // and remove buttons and the download progress.
        private static void SiteItem(GameObject go)
        {
            go.AddComponent<RectTransform>();
            var item = go.AddComponent<SiteSelectionItemView>();
            Set(item, "_title", Ui<ImmediateLocalizedText>(go.transform, "Title", typeof(TextMeshProUGUI), typeof(TextMeshProTextAdapter)));
            Set(item, "_description", Ui<ImmediateLocalizedText>(go.transform, "Description", typeof(TextMeshProUGUI), typeof(TextMeshProTextAdapter)));
            Set(item, "_licenseInfo", Ui<TextMeshProUGUI>(go.transform, "LicenseInfo").gameObject);
            foreach (var (field, label) in new[] { ("_startButton", "Start"), ("_downloadButton", "Download"), ("_updateButton", "Update"), ("_removeButton", "Remove") })
                Set(item, field, Button(go.transform, label, label));
            Engine.FillSerializedFields(go);
        }
    }
}
