/*
 * Registers the system introduction bindings with Zenject: the module selection view and hotspot
 * screens container come from components already in the scene hierarchy, while the presenter and
 * secondary navigation are created by the container, one instance each.
 */
namespace Zallabex.TrainingApp
{
    using UI.Equipment;
    using Zenject;

    /// <summary>
    /// System Introduction installer containing the required bindings.
    /// </summary>
    public sealed class SystemIntroductionInstaller : MonoInstaller
    {
        /// <inheritdoc />
        public override void InstallBindings()
        {
            // Equipment Module
            Container.Bind<ISystemIntroductionModuleSelectionView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<HotspotScreensContainer>().FromComponentInHierarchy().AsSingle();

            // Presenter
            Container.Bind<SystemIntroductionModuleSelectionPresenter>().AsSingle();
            Container.Bind<SecondarySystemIntroductionModuleNavigation>().AsSingle();
        }
    }
}
