/*
 * Registers with the Zenject container the views, presenters, states and item templates used by
 * the product and training selection screens. Views are taken from components already in the scene
 * hierarchy, most presenters and states are single shared instances, and the addressable scene
 * loader is limited to one consumer.
 */
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Equipment;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// Installs the Zenject classes for the machine state that manages products.
    /// </summary>
    public sealed class ProductsInstaller : MonoInstaller
    {
        /// <summary>
        /// Odin's AssetsOnly limits this to a project asset rather than a scene object; the null!
        /// initializer only quiets nullable warnings, and Unity serialization fills the field.
        /// </summary>
        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template for a product selection item view entry.")]
        private ProductSelectionItemView _productSelectionItemViewTemplate = null!;

        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template for a training selection item view entry.")]
        private TrainingSelectionItemView _trainingSelectionItemViewTemplate = null!;


        public override void InstallBindings()
        {
            // One ProductSelectionView, found even on an inactive GameObject because of the true
            // argument, answers both interfaces.
            Container.Bind<IEntitySelectionView<InstallableProduct>, IEntityLoadingSelectionView<InstallableProduct>>()
                .To<ProductSelectionView>().FromComponentInHierarchy(true).AsSingle();
            Container.Bind<IEntitySelectionView<Training>>().To<TrainingSelectionView>()
                .FromComponentInHierarchy(true).AsSingle();
            Container.Bind<InstallableEntitySelectionItemPresenterFactory<InstallableProduct>>().AsSingle();
            Container.Bind<InstallableEntitySelectionPresenter<InstallableProduct>>().AsSingle();
            Container.Bind<ContentEntitySelectionPresenter<InstallableProduct, Training>>().AsSingle();
            Container.Bind<ContentEntitySelectionItemPresenterFactory<Training>>().AsSingle();
            Container.Bind<ContentEntitySelectionItemPresenter<Training>>().AsSingle();

            Container.Bind<EntitySelectionState<InstallableProduct>>().AsSingle();
            Container.Bind<ProductSelectedState>().AsSingle();
            Container.Bind<TrainingSelectionState>().AsSingle();
            // Binding two contracts to one AsSingle type gives both the same TrainingSelectedState
            // instance, so the lock and the state share their fields.
            Container.Bind<TrainingSelectedState, ISecondaryNavigationLock>().To<TrainingSelectedState>().AsSingle();
            Container.Bind<TrainingLoadState>().AsSingle();

            Container.Bind<SecondaryTrainingNavigation>().AsSingle();

            // FromInstance hands out the serialized template asset itself; AsTransient does not
            // copy it, so consumers receive that same reference.
            Container.Bind<InstallableEntitySelectionItemViewBase<InstallableProduct>>()
                .FromInstance(_productSelectionItemViewTemplate).AsTransient();
            Container.Bind<ContentEntitySelectionItemView<Training>>().FromInstance(_trainingSelectionItemViewTemplate)
                .AsTransient();

            // In order to be able to load scenes from different assemblies we have to inject the
            // Unity class of running AssetBundles. We do the injection just where it is needed, in
            // the training load state. 
            Container.Bind<IAddressableSceneLoader>().To<AddressableSceneLoader>()
                .WhenInjectedInto<TrainingLoadState>();
        }
    }
}
