/*
 * Registers the site planner scene's Zenject bindings. Views and controllers come from components
 * already in the hierarchy, while presenters and loaders are created as single instances. Bindings
 * marked NonLazy are built when the container starts rather than on first request. The PDF
 * presenter receives the serialized toggle button template as an extra constructor argument.
 */
using Zallabex.TrainingApp.Data;
using Zallabex.TrainingApp.SiteplannerCustomCamera;
using Zallabex.TrainingApp.UI.SitePlanner;
using Zallabex.TrainingApp.UI.SitePlanner.PDFViewer;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;
using PDFLoader = Zallabex.TrainingApp.UI.SitePlanner.PDFViewer.PDFLoader;
using Zallabex.TrainingApp.Utilities;

namespace Zallabex.TrainingApp.Simulation
{
  public sealed class SiteSimulationInstaller : MonoInstaller
  {
    [AssetsOnly]
    [Required]
    [SerializeField]
    [Tooltip("The template for a PDF toggle button item view entry.")]
    GameObject _pdfToggleButtonItemView;

    public override void InstallBindings()
    {
      Container.Bind<SiteLoaderPresenter>().AsSingle();
      // Resolution fails unless an IDataLoader is bound with the id "Local"; the condition limits
      // this binding to SiteLoaderPresenter.
      Container.Bind<IDataLoader>().FromResolve("Local").WhenInjectedInto<SiteLoaderPresenter>();
      Container.Bind<IDirectoryWrapper>().To<DirectoryWrapper>().AsSingle();
      // FromComponentInHierarchy searches the context's hierarchy for an existing component rather
      // than creating one, so each such view must be in the scene.
      Container.Bind<Paroxe.PdfRenderer.PDFViewer>().FromComponentInHierarchy().AsSingle();
      Container.Bind<PDFToggleButtonItemPresenter>().AsSingle();
      Container.Bind<PDFLoader>().AsSingle();
      Container.Bind<SiteSimulationCameraRenderingAreaView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SitePlannerScreenOrientation>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SitePlannerRightPanelView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SiteplannerXRPanelView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SiteSimulationView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SiteScenePresenter>().AsSingle().NonLazy();
      Container.Bind<DetailsTabView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<DetailsTabPresenter>().AsSingle().NonLazy();
      Container.Bind<SiteplannerPDFView>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SiteplannerPDFPresenter>().AsSingle().WithArguments(_pdfToggleButtonItemView).NonLazy();
      Container.Bind<Zallabex.TrainingApp.SiteplannerCustomCamera.InputController>().FromComponentInHierarchy().AsSingle();
      Container.Bind<CustomCameraController>().FromComponentInHierarchy().AsSingle();
      Container.Bind<SitePlannerSiteSimulationArea>().AsSingle().NonLazy();
      Container.Bind<SiteplannerWaypointController>().FromComponentInHierarchy().AsSingle();
    }
  }
}
