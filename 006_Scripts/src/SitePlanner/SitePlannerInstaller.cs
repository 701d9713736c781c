/*
 * Zenject installer for the site planner scene. It binds the site selection and context selection
 * views found in the scene hierarchy, registers the presenters and selection states that drive
 * them as singletons, and supplies the item view template for list entries along with a scene
 * loader limited to SiteLoadState.
 */
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain.SitePlanner;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.SitePlanner;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;


namespace Zallabex.TrainingApp
{
    public sealed class SitePlannerInstaller : MonoInstaller
    {
        [SerializeField]
        [AssetsOnly]
        [Required]
        [Tooltip("The template for a site selection item view entry.")]
        private SiteSelectionItemView _siteSelectionItemViewTemplate;

        public override void InstallBindings()
        {
            // The true argument lets the search include inactive objects, so the view is found
            // even while disabled.
            Container.Bind<IEntitySelectionView<InstallableSite>, IEntityLoadingSelectionView<InstallableSite>>().To<SiteSelectionView>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<ISitePlannerContextSelectionView, ISitePlannerTileDescription>().To<SitePlannerContextSelectionView>().FromComponentsInHierarchy().AsSingle();
            
            Container.Bind<SitePlannerContextSelectionPresenter>().AsSingle();
            Container.Bind<InstallableEntitySelectionItemPresenterFactory<InstallableSite>>().AsSingle();
            Container.Bind<InstallableSiteSelectionPresenter<InstallableSite>>().AsSingle();
            Container.Bind<SitePlannerContextSelectionState>().AsSingle();
            Container.Bind<EntitySelectionState<InstallableSite>>().AsSingle();

            // The serialized template asset is injected wherever the item view base type for
            // InstallableSite is requested.
            Container.Bind<InstallableEntitySelectionItemViewBase<InstallableSite>>().FromInstance(_siteSelectionItemViewTemplate).AsTransient();

            // Only SiteLoadState receives this loader; this installer gives no other consumer of
            // IAddressableSceneLoader a binding.
            Container.Bind<IAddressableSceneLoader>().To<AddressableSceneLoader>().WhenInjectedInto<SiteLoadState>();
            
            Container.Bind<SiteplannerBusinessCategorySelectionState>().AsSingle();
            Container.Bind<ISitePlannerSamplesCategorySelectionView>().To<SitePlannerSamplesCategorySelectionView>().FromComponentsInHierarchy().AsSingle();
        }
    }
}
