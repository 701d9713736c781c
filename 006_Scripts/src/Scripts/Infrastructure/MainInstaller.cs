/*
 * Registers the application's object graph with Zenject in one InstallBindings pass: password
 * state factories, views taken from the scene hierarchy, presenters, and the data, download,
 * installation, workflow navigation, assessment, feedback, translation and site-planner services.
 * Many services are built as wrapper or fallback chains. An unconditional binding decides what
 * ordinary consumers receive, and WhenInjectedInto or id-based bindings supply the inner links of
 * each chain. One concrete class is often kept apart per section (EquipmentID, WorkflowID,
 * SitePlannerID) or per source (RemoteID, LocalID, FallbackID) by binding ids. Configuration
 * getters, Application.version and the configured URL are read while the bindings are installed,
 * so a failure there stops installation.
 */
namespace Zallabex.TrainingApp {
    
    #region

    using System;
    using Authentication;
    using Common.Localization;
    using Content.Biplanar.Simulation.Controller;
    using Data;
    using Data.Equipment;
    using Data.SitePlanner;
    using Data.Workflows;
    using Domain;
    using Domain.Equipment;
    using Domain.Simulation;
    using Domain.SitePlanner;
    using Domain.Workflows;
    using ALRAREL.Components;
    using UI;
    using UI.SitePlanner;
    using UI.Workflows;
    using UniRx;
    using UnityEngine;
    using Utilities;
    using Zenject;
    using SwitchingHotspotInteractionReceiver = UI.Workflows.SwitchingHotspotInteractionReceiver;
    using SwitchingSimulationNavigationInformationService = UI.Workflows.SwitchingSimulationNavigationInformationService;
    using SwitchingSubStepProvider = UI.Workflows.SwitchingSubStepProvider;
    using Translations = Common.Localization.Translations;
    using UserSessionResetTrigger = Data.UserSessionResetTrigger;

    #endregion


    public sealed partial class MainInstaller : MonoInstaller {

        /// <summary>
        /// Every registration happens here, and none is resolved yet apart from the arguments
        /// computed inline. Zenject prefers a binding with a When condition over an unconditional
        /// one for the same contract. Many pairs below rely on that rule: the unconditional binding
        /// serves general consumers, and the conditional one gives a specific class a different,
        /// often inner, implementation.
        /// </summary>
        public override void InstallBindings() {
            // Password states are made through factories rather than as singletons, so each call
            // to Factory.Create builds a fresh state from the string or session passed at that
            // moment. Reset and set flows therefore never share stale state between attempts.
            Container.BindFactory<string, EnterPasswordResetState, EnterPasswordResetState.Factory>();

            Container.BindFactory<ISetNewPasswordSession, SetNewPasswordState, SetNewPasswordState.Factory>();

            Container.BindFactory<IResetPasswordSession, ResetPasswordState, ResetPasswordState.Factory>();

            Container.BindFactory<string, EnterPasswordSetState, EnterPasswordSetState.Factory>();

            // The two authentication steps get separate factories keyed on different session
            // interfaces, so a reset session can only produce AuthenticatePasswordReset and a set
            // session only AuthenticatePasswordSet.
            Container.BindFactory<IResetPasswordSession, AuthenticatePasswordReset, AuthenticatePasswordReset.Factory>();
            Container.BindFactory<ISetNewPasswordSession, AuthenticatePasswordSet, AuthenticatePasswordSet.Factory>();

            // Binding two contracts to one AsSingle target yields one ApplicationStateService
            // instance. A state selected through IApplicationStateSelector is therefore the same
            // object reported by IApplicationStateProvider.
            Container.Bind<IApplicationStateProvider, IApplicationStateSelector>().To<ApplicationStateService>()
                .AsSingle();

            Container.Bind<IBackNavigationNotificationService, IBackNavigationRequestService>()
                .To<BackNavigationService>().AsSingle();

            // NonLazy makes the container build the interceptor at startup even though no consumer
            // asks for it.
            Container.Bind<AssetBundleInterceptor>().AsSingle().NonLazy();

            Container.Bind<IGameObjectWrapper>().To<GameObjectWrapper>().AsSingle();
            Container.Bind<CurrentDeviceConfiguration>().AsSingle();

            //Bind localRepository with EquipmentID to access Equipment Asset Bundles
            Container.Bind<IAssetRepository>().WithId(EquipmentID).To<AssetRepository<InstallableProduct>>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAssetRepository>>();
            //To access Workflow Asset Bundles binding with workflowID.
            Container.Bind<IAssetRepository>().WithId(WorkflowID).To<AssetRepository<InstallableWorkflow>>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAssetRepository>>();
            //To access siteplanner Asset Bundles binding with siteplannerID.
            Container.Bind<IAssetRepository>().WithId(SitePlannerID).To<ValAssetRepository<InstallableSite>>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAssetRepository>>();
            //Select asset repository based on the enum given from upper layer.
            Container.Bind<SectionSpecificSourceSelector<IAssetRepository>>()
               .WhenInjectedInto<SectionSpecificAssetRepository>();

            // This unconditional binding is the IAssetRepository every other consumer receives. It
            // routes through the selector above, which holds one repository per section id.
            Container.Bind<IAssetRepository>().To<SectionSpecificAssetRepository>()
                .AsSingle();

            //Authentication
            Container.Bind<AuthenticateWithCredentialsState>().AsSingle();
            Container.Bind<AuthenticatingState>().AsSingle();
            Container.Bind<EnterUsernameAndPasswordState>().AsSingle();
            Container.Bind<RegularLoginState>().AsSingle();
            Container.Bind<NotificationEmitter<LoginResult>>().AsSingle();
            Container.Bind<NotificationEmitter<PasswordResetResult>>().AsSingle();

            // FromInstance captures whatever object the configuration getter returns at install
            // time. Changing the configuration later does not rebind these notification sets.
            Container.Bind<ResultNotificationsBase<LoginResult>>()
                .FromInstance(_environmentConfiguration.GetLoginResultNotifications);
            Container.Bind<ResultNotificationsBase<PasswordResetResult>>()
                .FromInstance(_environmentConfiguration.GetResetPasswordResultNotifications);

            Container.Bind<ITranslationService>().To<TranslationService>().AsSingle();

            Container.Bind<Translations>().FromInstance(_environmentConfiguration.GetTranslations);
            // FromResolve points ITranslations at the Translations instance bound on the previous
            // line, so both contracts yield the same configuration object.
            Container.Bind<ITranslations>().To<Translations>().FromResolve();
            
            // Views from here on are existing scene components that the container locates, not
            // objects it constructs. Each must already be present in the hierarchy when first
            // injected.
            Container.Bind<IUserMenuView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<DashboardView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<INavigationBarView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<Notifications>().FromComponentInHierarchy().AsSingle();
            Container.Bind<SectionSwitchView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<IUserInformationView>().To<UserInformationView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<IUserMenuLegalPagesView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ILoadingScreenView>().To<LoadingScreenView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ILogOutView>().To<LogOutView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ILoginView>().To<LoginView>().FromComponentsInHierarchy().AsSingle();
            Container.Bind<ISecondaryNavigationView>().To<SecondaryNavigationView>().FromComponentsInHierarchy().AsSingle();
            // ISecondaryNavigationService is served by resolving UI.SecondaryNavigationPresenter,
            // so it shares that presenter's instance rather than creating a second one.
            Container.Bind<ISecondaryNavigationService>().To<UI.SecondaryNavigationPresenter>().FromResolve();
            Container.Bind<UI.Workflows.IWorkflowProgressView>().To<UI.Workflows.WorkflowProgressView>().FromComponentsInHierarchy().AsSingle();
            // The plural FromComponentsInHierarchy with AsCached lets a list injection of
            // IExceptionTranslationMapping receive every matching component in the scene.
            Container.Bind<IExceptionTranslationMapping>().FromComponentsInHierarchy().AsCached();
            Container.Bind<IExceptionTranslationDictionary>().To<ExceptionTranslationMappingDictionary>().AsSingle();
            Container.Bind<INotificationsDisplay>().To<SynchronizedNotifications>().AsSingle();
            // One UserMenuToggleCommand serves both the side that invokes the toggle and the side
            // that listens for it, which links the two.
            Container.Bind<IUserMenuToggleCommandInvocation, IUserMenuToggleCommand>().To<UserMenuToggleCommand>().AsSingle();
            Container.Bind<IProgressReportingService,IProgressReporterService>().To<ProgressReportingService>().AsSingle();
            Container.Bind<UserMenuPresenter>().AsSingle();
            Container.Bind<NavigationBarPresenter>().AsSingle();
            Container.Bind<LoadingScreenPresenter>().AsSingle();
            Container.Bind<LogOutPresenter>().AsSingle();
            Container.Bind<UserInformationPresenter>().AsSingle();
            Container.Bind<SecondaryNavigationPresenter>().AsSingle();

            Container.Bind<ISoftwareUpdateView>().To<SoftwareUpdateView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<SoftwareUpdatePresenter>().AsSingle();

            //Software update
            Container.Bind<ISoftwareUpdateService>().To<SoftwareUpdateService>().AsSingle()
                .WithArguments(_environmentConfiguration.GetRelativeRemoteFrontendVersionPath);

            //Assigned sites
            Container.Bind<IAssignedSites>().To<AssignedSitesService>().AsSingle()
                .WithArguments(_environmentConfiguration.GetRelativeRemoteAssignedSitesPath);

            //AWS credentials
            Container.Bind<IAWSCredentialService>().To<AWSCredentialService>().AsSingle()
                .WithArguments(_environmentConfiguration.GetRelativeAWSCredentialsPath);

            // Each of the three services gets the loader registered under RemoteID rather than any
            // other IDataLoader, because the condition limits these bindings to the named class.
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<SoftwareUpdateService>();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<AssignedSitesService>();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<AWSCredentialService>();

            Container.Bind<UserMenuLegalPagesPresenter>().AsSingle();
            Container.Bind<AuthenticatedMainState>().AsSingle();
            Container.Bind<ConsentState>().AsSingle();
            Container.Bind<DashboardState>().AsSingle();

            Container.Bind<MainState>().AsSingle();
            Container.Bind<ProductSectionState>().AsSingle();
            // SectionSwitchState is the only state bound AsTransient. Every injection point
            // receives its own new instance, while the other states are shared singletons.
            Container.Bind<SectionSwitchState>().AsTransient();
            Container.Bind<WorkflowSectionState>().AsSingle();
            Container.Bind<SitePlannerSectionState>().AsSingle();
            Container.Bind<TechnicianTrainingSectionState>().AsSingle();


            // Each section state receives only its own scene reference. BindInstance with
            // WhenInjectedInto keeps the four scene values, which may share a type, from being
            // confused.
            Container.BindInstance(_environmentConfiguration.GetProductScene).WhenInjectedInto<ProductSectionState>();
            Container.BindInstance(_environmentConfiguration.GetWorkflowScene).WhenInjectedInto<WorkflowSectionState>();
            Container.BindInstance(_environmentConfiguration.GetSiteplannerScene).WhenInjectedInto<SitePlannerSectionState>();
            Container.BindInstance(_environmentConfiguration.GetTechnicianTrainingScene).WhenInjectedInto<TechnicianTrainingSectionState>();
            Container.BindInstance(_selectableItemTemplate);

            BindInputOutput();

            BindLegalPageRepository();

            // Content repositories and the system introduction repository read from the local
            // loader. Installed bundles are resolved from local storage, not fetched on demand.
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<AssetRepository<InstallableProduct>>();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<AssetRepository<InstallableWorkflow>>();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<ValAssetRepository<InstallableSite>>();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<SystemIntroductionModuleRepository>();
            
            Container.Bind<ISystemIntroductionModuleRepository>().To<SystemIntroductionModuleRepository>().AsSingle();

            //in order to inject data from local ID into AxisRepository.
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<ContentAxisRepository<InstallableProduct>>();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<ContentAxisRepository<InstallableWorkflow>>();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<ContentAxisRepository<InstallableSite>>();

            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<LocalWorkflowVersionRepository>();
            // These local workflow repositories are registered only under LocalID, so they are
            // reachable only by consumers that ask for that id.
            Container.Bind<LocalWorkflowVersionRepository>().WithId(LocalID).AsSingle();
            Container.Bind<Data.IDataLoader>().FromResolve(LocalID).WhenInjectedInto<LocalWorkflowRepository>();
            Container.Bind<LocalWorkflowRepository>().WithId(LocalID).AsSingle();

            // ThumbnailRepository<DeviceOverviewData> exists in RemoteID, LocalID and FallbackID
            // variants. WhenInjectedIntoID hands the remote one a remote path resolver. The local
            // and fallback ones both resolve the single LocalDeviceThumbnailPathResolver bound
            // AsSingle above, so they share one resolver instance.
            Container.Bind<IEntityPathResolver<DeviceOverviewData>>().To<RemoteDeviceThumbnailPathResolver>()
                .WhenInjectedIntoID<ThumbnailRepository<DeviceOverviewData>>(RemoteID);
            Container.Bind<LocalDeviceThumbnailPathResolver>().AsSingle();
            Container.Bind<IEntityPathResolver<DeviceOverviewData>>().To<LocalDeviceThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<DeviceOverviewData>>(LocalID);
            Container.Bind<IEntityPathResolver<DeviceOverviewData>>().To<LocalDeviceThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<DeviceOverviewData>>(FallbackID);
            
            Container.Bind<IEntityVersionFactory<Domain.Equipment.Product, DeviceVersionData, ProductVersion>>().To<ProductVersionFactory>().AsSingle();
            Container.Bind<IContentEntityFactory<DeviceOverviewData, Domain.Equipment.Product>>().To<ProductFactory>().AsSingle();

            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<RemoteDeviceVersionRepository>();
            // The running application version is passed to the version repository. For an
            // Application.version of "2.3.1", Version.Parse yields major 2, minor 3, build 1. A
            // string with one component or a suffix such as "-beta" makes Parse throw while the
            // bindings are installed.
            Container.Bind<ISubRepository<DeviceOverviewData, DeviceVersionData>>().To<RemoteDeviceVersionRepository>().AsSingle()
                .WithArguments(Version.Parse(Application.version));
            Container.Bind<IInstallableEntityFactory<Domain.Equipment.Product, ProductVersion, InstallableProduct>>().To<InstallableProductFactory>().AsSingle();
            // The composite factory is visible only to
            // CompositeInstallableEntityService<InstallableProduct>. Other consumers of this
            // contract receive nothing from this binding.
            Container
                .Bind<ICompositeInstallableEntityFactory<InstallableProduct>>()
                .To<CompositeInstallableProductFactory>()
                .WhenInjectedInto<CompositeInstallableEntityService<InstallableProduct>>();
            Container.Bind<IDownloadPathResolver<DeviceOverviewData, DeviceVersionData>>().To<DeviceVersionDownloadPathResolver>().AsSingle();
            // The device content set is registered through BindEntityRepositories with the
            // "devices" name, the "devices.json" file name and the RemoteID loader. The workflow
            // and site calls below differ only in type arguments, these two strings and the loader
            // id.
            BindEntityRepositories<DeviceOverviewData, DeviceVersionData, Domain.Equipment.Product, ProductVersion, InstallableProduct>(
                "devices", "devices.json", RemoteID);

            // Workflow thumbnails follow the device pattern: a remote resolver for the RemoteID
            // repository, and one shared local resolver for both the LocalID and FallbackID
            // repositories.
            Container.Bind<IEntityPathResolver<WorkflowData>>().To<RemoteWorkflowThumbnailPathResolver>()
                .WhenInjectedIntoID<ThumbnailRepository<WorkflowData>>(RemoteID);

            Container.Bind<LocalWorkflowThumbnailPathResolver>().AsSingle();
            Container.Bind<IEntityPathResolver<WorkflowData>>().To<LocalWorkflowThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<WorkflowData>>(LocalID);
            Container.Bind<IEntityPathResolver<WorkflowData>>().To<LocalWorkflowThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<WorkflowData>>(FallbackID);


            Container.Bind<IEntityVersionFactory<Domain.Workflows.Workflow, WorkflowVersionData, WorkflowVersion>>().To<WorkflowVersionFactory>().AsSingle();
            Container.Bind<IContentEntityFactory<WorkflowData, Domain.Workflows.Workflow>>().To<WorkflowFactory>().AsSingle();

            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<RemoteWorkflowVersionRepository>();
            // As with devices, Version.Parse(Application.version) runs at install time, so an
            // unparsable version string stops installation here too.
            Container.Bind<ISubRepository<WorkflowData, WorkflowVersionData>>().To<RemoteWorkflowVersionRepository>().AsSingle()
                .WithArguments(Version.Parse(Application.version));
            Container.Bind<IInstallableEntityFactory<Domain.Workflows.Workflow, WorkflowVersion, InstallableWorkflow>>().To<InstallableWorkflowFactory>().AsSingle();
            Container
                .Bind<ICompositeInstallableEntityFactory<InstallableWorkflow>>()
                .To<CompositeInstallableWorkflowFactory>()
                .WhenInjectedInto<CompositeInstallableEntityService<InstallableWorkflow>>();
            Container.Bind<IDownloadPathResolver<WorkflowData, WorkflowVersionData>>().To<WorkflowVersionDownloadPathResolver>()
                .AsSingle();
            // TimeConvertingDataLoader is a singleton that wraps the RemoteID loader. The
            // conditional binding on the next line gives it that loader instead of whatever
            // IDataLoader is bound by default.
            Container.Bind<TimeConvertingDataLoader>().AsSingle();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<TimeConvertingDataLoader>();
            BindEntityRepositories<WorkflowData, WorkflowVersionData, Domain.Workflows.Workflow, WorkflowVersion, InstallableWorkflow>(
                "workflows", "workflows.json", RemoteID);
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<WorkflowProgressRepository>();
            // Workflow progress is stored through the local loader under the file name
            // "progress.json", passed as a constructor argument.
            Container.Bind<IWorkflowProgressRepository>().To<WorkflowProgressRepository>().AsSingle()
                .WithArguments("progress.json");

            // Site thumbnails and site versions use ValRemoteID rather than RemoteID for remote
            // access. Local and fallback thumbnails still share one
            // LocalSiteThumbnailPathResolver.
            Container.Bind<IEntityPathResolver<SiteData>>().To<RemoteSiteThumbnailPathResolver>()
                .WhenInjectedIntoID<ThumbnailRepository<SiteData>>(ValRemoteID);

            Container.Bind<LocalSiteThumbnailPathResolver>().AsSingle();
            Container.Bind<IEntityPathResolver<SiteData>>().To<LocalSiteThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<SiteData>>(LocalID);
            Container.Bind<IEntityPathResolver<SiteData>>().To<LocalSiteThumbnailPathResolver>()
                .FromResolve().WhenInjectedIntoID<ThumbnailRepository<SiteData>>(FallbackID);

            Container.Bind<IEntityVersionFactory<Domain.SitePlanner.Site, SiteAssetData, Domain.SitePlanner.SiteAsset>>().To<SiteAssetFactory>().AsSingle();
            Container.Bind<IContentEntityFactory<SiteData, Domain.SitePlanner.Site>>().To<SiteFactory>().AsSingle();
            
            Container.Bind<ISiteCustomMetaDataHandler>().To<SiteCustomMetaDataHandler>().AsSingle();

            Container.Bind<IDataLoader>().FromResolve(ValRemoteID).WhenInjectedInto<RemoteSiteVersionRepository>();
            // Site versions receive the same parsed application version as devices and workflows,
            // with the same parse failure rule.
            Container.Bind<ISubRepository<SiteData, SiteAssetData>>().To<RemoteSiteVersionRepository>().AsSingle()
                .WithArguments(Version.Parse(Application.version));
            Container.Bind<IInstallableEntityFactory<Domain.SitePlanner.Site, SiteAsset, Domain.SitePlanner.InstallableSite>>().To<InstallableSiteFactory>().AsSingle();
            Container
                .Bind<ICompositeInstallableEntityFactory<InstallableSite>>()
                .To<CompositeInstallableSiteFactory>()
                .WhenInjectedInto<CompositeInstallableEntityService<InstallableSite>>();
            Container.Bind<IDownloadPathResolver<SiteData, SiteAssetData>>().To<SiteAssetDownloadPathResolver>()
                .AsSingle();
            // Sites register under the "assetBundles" name and file with the ValRemoteID loader,
            // unlike devices and workflows, which use RemoteID.
            BindEntityRepositories<SiteData, SiteAssetData, Domain.SitePlanner.Site, SiteAsset, InstallableSite>(
                "assetBundles", "assetBundles.json", ValRemoteID);
            Container.Bind<SiteSelectedState>().AsSingle();
            Container.Bind<SiteLoadState>().AsSingle();

            Container.Bind<IAssetPlatformFilter>().To<CurrentAssetPlatformFilter>().AsSingle();
           
            // Binding one contract to an array of types registers one AsSingle instance per listed
            // type. A list injection of this fragment download contract therefore receives all six
            // device download services.
            Container
                .Bind<IFragmentDownloadService<ContentWithVersion<DeviceOverviewData, DeviceVersionData>>>()
                .To(new[] {
                    typeof(EntityAssetDownloadService<DeviceOverviewData, DeviceVersionData>),
                    typeof(ProductAxesDownloadService),
                    typeof(ProductFeaturesDownloadService),
                    typeof(ProductHotspotDownloadService),
                    typeof(ProductTranslationsDownloadService),
                    typeof(EntityThumbnailDownloadService<DeviceOverviewData, DeviceVersionData>),
                })
                .AsSingle();
            
            Container.Bind<IEntityVersionResolver<Domain.Workflows.Workflow, WorkflowWithVersion>>()
                .To<WorkflowVersionResolver>().AsSingle();
            // For workflows the generic asset download service is not in the fragment list. It is
            // bound only into WorkflowAssetsDownloadService, which is listed in its place.
            Container.Bind<EntityAssetDownloadService<WorkflowData, WorkflowVersionData>>()
                .WhenInjectedInto<WorkflowAssetsDownloadService>();
            Container
                .Bind<IFragmentDownloadService<ContentWithVersion<WorkflowData, WorkflowVersionData>>>()
                .To(new[] {
                    typeof(WorkflowOverviewDownloadService),
                    typeof(WorkflowAssetsDownloadService),
                    typeof(WorkflowAxesDownloadService),
                    typeof(WorkflowPhasesDownloadService),
                    typeof(EntityThumbnailDownloadService<WorkflowData, WorkflowVersionData>),
                })
                .AsSingle();

            // Sites register only two fragment services, asset and thumbnail. No axes, features,
            // hotspot, translation or phase downloads are wired for site content.
            Container
                .Bind<IFragmentDownloadService<ContentWithVersion<SiteData, SiteAssetData>>>()
                .To(new[] { 
                    typeof(ValEntityAssetDownloadService<SiteData, SiteAssetData>), 
                    typeof(EntityThumbnailDownloadService<SiteData, SiteAssetData>),
                })
                .AsSingle();
            
            Container.Bind<IExceptionNotificationEmitter>().To<ExceptionNotificationEmitter>().AsSingle();

            //Set local path for downloaded InstallableProduct entity.
            Container.Bind<IEntityPathResolver<InstallableProduct>>().To<InstallableProductPathResolver>().AsSingle();
            //Set local path for downloaded InstallableWorkflow entity.
            Container.Bind<IEntityPathResolver<InstallableWorkflow>>().To<InstallableWorkflowPathResolver>().AsSingle();
            //Set local path for downloaded InstallableSite entity.
            Container.Bind<IEntityPathResolver<InstallableSite>>().To<InstallableSitePathResolver>().AsSingle();
            
            //InteractiveEntityInstallationService registration for accessing various InteractiveEntityInstallationService instances
            Container.Bind<InteractiveEntityInstallationService>().WithId(EquipmentID).AsCached();
            Container.Bind<IEntityInstallationService>().To<InteractiveEntityInstallationService>()
                .FromResolve(EquipmentID).WhenInjectedInto<InstallableEntitySelectionItemPresenterFactory<InstallableProduct>>();
            Container.Bind<IEntityInstallationService>().To<EntityInstallationService<InstallableProduct>>()
                .WhenInjectedIntoID<InteractiveEntityInstallationService>(EquipmentID);

            Container.Bind<InteractiveEntityInstallationService>().WithId(WorkflowID).AsCached();
            Container.Bind<IEntityInstallationService>().To<InteractiveEntityInstallationService>()
                .FromResolve(WorkflowID).WhenInjectedInto<InstallableEntitySelectionItemPresenterFactory<InstallableWorkflow>>();
            Container.Bind<IEntityInstallationService>().To<EntityInstallationService<InstallableWorkflow>>()
                .WhenInjectedIntoID<InteractiveEntityInstallationService>(WorkflowID);

            Container.Bind<InteractiveEntityInstallationService>().WithId(SitePlannerID).AsCached();
            Container.Bind<IEntityInstallationService>().To<InteractiveEntityInstallationService>()
                .FromResolve(SitePlannerID).WhenInjectedInto<InstallableEntitySelectionItemPresenterFactory<InstallableSite>>();
            Container.Bind<IEntityInstallationService>().To<EntityInstallationService<InstallableSite>>()
                .WhenInjectedIntoID<InteractiveEntityInstallationService>(SitePlannerID);

            // One request service instance is exposed as both the requesting contract and the
            // notification contract. A content removal request raised on one side reaches whoever
            // listens on the other.
            Container.Bind<UserResponseRequestService<ContentRemovalRequest, ConfirmationOption>>().AsSingle();
            Container.Bind<IUserResponseRequestService<ContentRemovalRequest, ConfirmationOption>>()
                .To<UserResponseRequestService<ContentRemovalRequest, ConfirmationOption>>().FromResolve();
            Container.Bind<IUserRequestNotificationService<ContentRemovalRequest, ConfirmationOption>>()
                .To<UserResponseRequestService<ContentRemovalRequest, ConfirmationOption>>().FromResolve();

            // Same shared-instance pattern for installation confirmations. Requester and listener
            // must resolve the same object for the question to reach the user.
            Container.Bind<UserResponseRequestService<EntityInstallationRequest, ConfirmationOption>>().AsSingle();
            Container.Bind<IUserResponseRequestService<EntityInstallationRequest, ConfirmationOption>>()
                .To<UserResponseRequestService<EntityInstallationRequest, ConfirmationOption>>().FromResolve();
            Container.Bind<IUserRequestNotificationService<EntityInstallationRequest, ConfirmationOption>>()
                .To<UserResponseRequestService<EntityInstallationRequest, ConfirmationOption>>().FromResolve();

            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<TrainingRepository>();
            // Trainings are read through the local loader as a sub-repository of
            // InstallableProduct. CurrentProductTrainingRepository is what plain
            // IRepository<Training> consumers see.
            Container.Bind<ISubRepository<InstallableProduct, Training>>().To<TrainingRepository>().AsSingle();

            Container.Bind<IContentEntityService<InstallableProduct, Training>>().To<TrainingService>().AsSingle();
            Container.Bind<IRepository<Training>>().To<CurrentProductTrainingRepository>().AsSingle();

            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<WorkflowPhaseRepository>();
            Container.Bind<ISubRepository<InstallableWorkflow, WorkflowPhase>>().To<WorkflowPhaseRepository>().AsSingle();
            Container.Bind<IContentEntityService<InstallableWorkflow, WorkflowPhase>>().To<WorkflowPhaseService>()
                .AsSingle();

            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<WorkflowOverviewRepository>();
            Container.Bind<IWorkflowOverviewRepository>().To<WorkflowOverviewRepository>().AsSingle();

            // The provider and selector contracts share one CurrentEntityService per type, so a
            // product or training chosen through the selector is what the provider then reports.
            Container.Bind<ICurrentEntityProvider<InstallableProduct>, IEntitySelector<InstallableProduct>>()
                .To<CurrentEntityService<InstallableProduct>>().AsSingle();
            Container.Bind<ICurrentEntityProvider<Training>, IEntitySelector<Training>>()
                .To<CurrentEntityService<Training>>().AsSingle();

            //Workflow SubStep Navigation Controls
            Container.Bind<WorkflowSubStepNavigationControlService>().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationControlService>().To<WorkflowSubStepNavigationControlService>().FromResolve()
                .WhenInjectedInto<AssessmentSimulationNavigationControlService>();
            Container.Bind<AssessmentSummaryNavigationControlService>().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationControlService>().To<AssessmentSummaryNavigationControlService>()
                .FromResolve();
            // The workflow simulation information service is a scene component. It, and the
            // assessment simulation information service, each receive the composite information
            // service through the conditional bindings here and further down.
            Container.Bind<WorkflowSimulationNavigationInformationService>().FromComponentsInHierarchy().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<CompositeWorkflowSubStepNavigationInformationService>().FromResolve()
                .WhenInjectedInto<AssessmentSimulationNavigationInformationService>();

            Container.Bind<AssessmentSimulationNavigationInformationService>().AsSingle();
            Container.Bind<AssessmentSimulationNavigationControlService>().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationControlService>().To<AssessmentSimulationNavigationControlService>().FromResolve()
                .WhenInjectedInto<AssessmentSummaryNavigationControlService>();
            // Two conditional bindings target the composite information service: this one and the
            // interactive control service below. A list injection there receives both sources.
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<WorkflowSubStepNavigationControlService>().FromResolve()
                .WhenInjectedInto<CompositeWorkflowSubStepNavigationInformationService>();
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<CompositeWorkflowSubStepNavigationInformationService>().FromResolve()
                .WhenInjectedInto<WorkflowSimulationNavigationInformationService>();
            Container.Bind<CompositeWorkflowSubStepNavigationInformationService>().AsSingle();
            // AssessmentSummaryNavigationInformationService receives the switching simulation
            // information service imported by the alias at the top. The presenter factory then
            // receives the summary service, which makes the summary the outermost information
            // source.
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<SwitchingSimulationNavigationInformationService>()
                .WhenInjectedInto<AssessmentSummaryNavigationInformationService>();

            Container.Bind<AssessmentSummaryNavigationInformationService>().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<AssessmentSummaryNavigationInformationService>().FromResolve()
                .WhenInjectedInto<WorkflowSubStepNavigationPresenterFactory>();

            //Interaction Receivers
            Container.Bind<WorkflowSubStepInteractiveNavigationControlService>().AsSingle();
            Container.Bind<IWorkflowSubStepNavigationInformationService>().To<WorkflowSubStepInteractiveNavigationControlService>().FromResolve()
                .WhenInjectedInto<CompositeWorkflowSubStepNavigationInformationService>();

            Container.Bind<WorkflowSliderInteractionNavigationControlService>().AsSingle();
            Container.Bind<IWorkflowSubStepInteractionReceiver>().To<WorkflowSubStepInteractiveNavigationControlService>().FromResolve()
                .WhenInjectedInto<WorkflowSubStepHotspotAutoNavigationService>();
            // The Random instance is created once and shared by the singleton hotspot selection
            // service, with default seeding, so the selection sequence is not repeatable from one
            // run to the next.
            Container.Bind<RandomHotspotSelectionService>().AsSingle().WithArguments(new System.Random());
            Container.Bind<WorkflowSubStepHotspotAutoNavigationService>().AsSingle();
            // Under AssessmentID the current sub-step comes from the random hotspot selection.
            // That service reads sub-steps from AssessmentSubStepProvider, which in turn reads the
            // WorkflowID CurrentEntityService bound further down.
            Container.Bind<ICurrentEntityProvider<WorkflowSubStep>>().WithId(AssessmentID).To<RandomHotspotSelectionService>().FromResolve();
            Container.Bind<ICurrentEntityProvider<WorkflowSubStep>>().To<AssessmentSubStepProvider>()
                .WhenInjectedInto<RandomHotspotSelectionService>();

            // Both the assessment and workflow hotspot receivers forward to the same
            // auto-navigation singleton. The unconditional switching receiver below is what every
            // other consumer of IWorkflowSubStepInteractionReceiver gets.
            Container.Bind<IWorkflowSubStepInteractionReceiver>().To<WorkflowSubStepHotspotAutoNavigationService>().FromResolve()
                .WhenInjectedInto<AssessmentHotspotInteractionReceiver>();

            Container.Bind<IWorkflowSubStepInteractionReceiver>().To<WorkflowSubStepHotspotAutoNavigationService>().FromResolve()
                .WhenInjectedInto<WorkflowHotspotInteractionReceiver>();
            Container.Bind<AssessmentHotspotInteractionReceiver>().AsSingle();
            Container.Bind<WorkflowHotspotInteractionReceiver>().AsSingle();
            Container.Bind<IWorkflowSubStepInteractionReceiver>().To<SwitchingHotspotInteractionReceiver>()
                .AsSingle();

            Container.Bind<IPhasePositionResolver>().To<PhasePositionResolver>().AsSingle();
            Container.Bind<IWorkflowStepProgressService>().To<WorkflowStepProgressService>().AsSingle();

            //CurrentEntityProvider
            Container.Bind<ICurrentEntityProvider<InstallableWorkflow>, IEntitySelector<InstallableWorkflow>>()
                .To<CurrentEntityService<InstallableWorkflow>>().AsSingle();
            Container.Bind<ICurrentEntityProvider<WorkflowPhase>, IEntitySelector<WorkflowPhase>>()
                .To<CurrentEntityService<WorkflowPhase>>().AsSingle();
            Container.Bind<ICurrentEntityProvider<WorkflowStep>, IEntitySelector<WorkflowStep>>()
                .To<CurrentEntityService<WorkflowStep>>().AsSingle();
            // The sub-step service is split on purpose. The selector is unconditional, but its
            // provider side is exposed only under WorkflowID, because the default
            // ICurrentEntityProvider<WorkflowSubStep> is SwitchingSubStepProvider.
            Container.Bind<CurrentEntityService<WorkflowSubStep>>().AsSingle();
            Container.Bind<IEntitySelector<WorkflowSubStep>>().To<CurrentEntityService<WorkflowSubStep>>().FromResolve();

            Container.Bind<ICurrentEntityProvider<WorkflowSubStep>>().WithId(WorkflowID)
                .To<CurrentEntityService<WorkflowSubStep>>().FromResolve();
            Container.Bind<ICurrentEntityProvider<WorkflowSubStep>>().FromResolve(WorkflowID).WhenInjectedInto<AssessmentSubStepProvider>();
            Container.Bind<ICurrentEntityProvider<WorkflowSubStep>>().To<SwitchingSubStepProvider>().AsSingle();

            Container.Bind<ICurrentEntityProvider<InstallableSite>, IEntitySelector<InstallableSite>>()
                .To<CurrentEntityService<InstallableSite>>().AsSingle();

            Container.Bind<ILegalPagesReloadTrigger, ILegalPagesReloadEvent>().To<LegalPagesReloadService>()
                .AsSingle();
            // One UniRx Subject serves as both observer and observable, so any LegalPage pushed
            // through IObserver reaches every current subscriber. Subscribers that join after a
            // push do not receive earlier pages.
            Container.Bind<IObservable<LegalPage>, IObserver<LegalPage>>().To<Subject<LegalPage>>().AsSingle();

            //Legal page presenters
            Container.Bind<UI.Legal.LegalPagePresenter>().AsSingle().NonLazy();
            Container.Bind<UI.Legal.ILegalPageView>().To<UI.Legal.LegalPageView>().FromComponentInHierarchy().AsSingle();

            Container.Bind<UI.Legal.LegalPagePresenterHardcoded>().AsSingle().NonLazy();
            Container.Bind<UI.Legal.ILegalPageViewHardcoded>().To<UI.Legal.LegalPageViewHardcoded>().FromComponentInHierarchy().AsSingle();

            Container.Bind<UI.Legal.DataConsentPresenter>().AsSingle().NonLazy();
            Container.Bind<UI.Legal.IDataConsentView>().To<UI.Legal.DataConsentView>().FromComponentInHierarchy().AsSingle();

            Container.Bind<UI.Feedback.FeedbackHandlingService>().AsSingle();

            // FeedbackHandlingService is the default IFeedbackSubmitService. The conditional
            // binding below gives FeedbackHandlingService itself the committing service, so it
            // never receives itself. The committing service in turn wraps FeedbackSubmitService,
            // which exports through RemoteDataExporter.
            Container.Bind<IFeedbackSubmitService>().To<UI.Feedback.FeedbackHandlingService>().FromResolve();

            //feedback check service
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<FeedbackRequestRepository>();
            // Feedback request ids are kept in "../feedback_ids.json", one directory above the
            // base path the local loader uses for its other files.
            Container.Bind<FeedbackRequestRepository>().AsSingle().WithArguments("../feedback_ids.json");
            Container.Bind<IFeedbackRequestRepository>().To<FeedbackRequestRepository>().FromResolve();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<FeedbackRatingRepository>();
            Container.Bind<IDataExporter>().To<RemoteDataExporter>().WhenInjectedInto<FeedbackSubmitService>();
            Container.Bind<IFeedbackSubmitService>().To<FeedbackSubmitService>()
                .WhenInjectedInto<CommittingFeedbackSubmitService>();
            Container.Bind<CommittingFeedbackSubmitService>().AsSingle();
            Container.Bind<IFeedbackSubmitService>().To<CommittingFeedbackSubmitService>().FromResolve()
                .WhenInjectedInto<UI.Feedback.FeedbackHandlingService>();
            // IFeedbackCheckService resolves the same CommittingFeedbackSubmitService singleton,
            // so checks see the state of submissions made through that service.
            Container.Bind<IFeedbackCheckService>().To<CommittingFeedbackSubmitService>()
                .FromResolve();
            Container.Bind<IFeedbackRequestService, IFeedbackRequestNotificationService>().To<FeedbackRequestService>().AsSingle();
            Container.Bind<UI.Feedback.DefaultFeedbackExplanations>().FromComponentInHierarchy().AsSingle();

            //Feedback Rating Repository
            Container.BindInstance(new TranslationBasedFeedbackRatingPrefixes("feedback/rating/",
                "feedback/explanation/"));

            // Two TranslationBasedFeedbackRatingRepository instances are built. The RemoteID one
            // reads translations from DataBasedTranslationRepository, and the FallbackID one from
            // scene AssetTranslationRepository components. RepositoryWithFallback receives the
            // remote one without an id and the fallback one under FallbackID, and it is the
            // IRepository<FeedbackRating> everyone else gets.
            Container.Bind<Domain.ITranslationRepository>().To<DataBasedTranslationRepository>().WhenInjectedIntoID<TranslationBasedFeedbackRatingRepository>(RemoteID);
            Container.Bind<Domain.ITranslationRepository>().To<AssetTranslationRepository>().FromComponentsInHierarchy()
                .WhenInjectedIntoID<TranslationBasedFeedbackRatingRepository>(FallbackID);
            Container.Bind<IRepository<FeedbackRating>>().WithId(RemoteID)
                .To<TranslationBasedFeedbackRatingRepository>().AsCached();
            Container.Bind<IRepository<FeedbackRating>>().FromResolve(RemoteID)
                .WhenInjectedInto<RepositoryWithFallback<FeedbackRating>>();
            Container.Bind<IRepository<FeedbackRating>>().WithId(FallbackID)
                .To<TranslationBasedFeedbackRatingRepository>()
                .WhenInjectedInto<RepositoryWithFallback<FeedbackRating>>();
            Container.Bind<IRepository<FeedbackRating>>().To<RepositoryWithFallback<FeedbackRating>>().AsSingle();

            Container.Bind<UI.Feedback.FeedbackPresenter>().AsSingle();
            Container.Bind<UI.Feedback.IFeedbackView>().To<UI.Feedback.FeedbackView>().FromComponentInHierarchy().AsSingle();

            // FromResolveGetter exposes the change stream of the default sub-step provider, the
            // switching one. The next line maps each sub-step to its SimulationSetup, and a null
            // sub-step yields a null setup instead of throwing.
            Container.Bind<IObservable<WorkflowSubStep>>().FromResolveGetter<ICurrentEntityProvider<WorkflowSubStep>>(o => o.OnEntityChanged);
            Container.Bind<IObservable<WorkflowSubStepSimulationSetup>>().FromResolveGetter<IObservable<WorkflowSubStep>>(o => o.Select(s => s?.SimulationSetup));

            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<WorkflowStepRepository>();
            Container.BindInstance(_environmentConfiguration.GetWorkflowHotspotGlyphRepository);

            //Workflow completion
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<WorkflowCompletionRepository>();
            Container.Bind<IRepository<WorkflowUserCompletion>>().To<WorkflowCompletionRepository>().AsSingle();
            Container.Bind<IWorkflowCompletionService>().To<WorkflowCompletionService>().AsSingle();

            //Download and removal confirmation
            Container.Bind<DownloadConfirmationPresenter>().AsSingle().NonLazy();
            Container.Bind<IDownloadConfirmationView>().To<DownloadConfirmationView>().FromComponentInHierarchy().AsSingle();
            // Each removal service type gets the local loader, because removing installed content
            // works on locally stored data.
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<CrowbarContentRemovalService<InstallableProduct>>();
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<CrowbarContentRemovalService<InstallableWorkflow>>();
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<CrowbarContentRemovalService<InstallableSite>>();
            Container.Bind<RemoveConfirmationPresenter>().AsSingle().NonLazy();
            Container.Bind<IRemoveConfirmationView>().To<RemoveConfirmationView>().FromComponentInHierarchy().AsSingle();

            //Phase start position
            Container.Bind<ContinuableWorkflowSubStepService>().AsSingle();
            Container.Bind<IPhaseStartPositionService>().To<InteractivePhaseStartPositionService>().AsSingle();
            Container.Bind<IPhaseStartPositionService>().To<ValidatingPhaseStartPositionService>()
                .WhenInjectedInto<InteractivePhaseStartPositionService>();
            Container.Bind<IPhaseStartPositionService>().To<PhaseStartPositionService>()
                .WhenInjectedInto<ValidatingPhaseStartPositionService>();
            Container.Bind<IUserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption>,
                    IUserRequestNotificationService<PhaseContinuationRequest, WorkflowProgressOption>>()
                .To<UserResponseRequestService<PhaseContinuationRequest, WorkflowProgressOption>>().AsSingle();
            Container.Bind<WorkflowProgressPresenter>().AsSingle();

            //Simulation
            Container.Bind<WorkflowSimulationService>().AsSingle().NonLazy();
            Container.Bind<IAddressableSceneLoader>().To<AddressableSceneLoader>().AsSingle();

            // Axis repositories follow the section-selector pattern of the asset repositories. The
            // workflow entry is WorkflowAxisOverrideRepository wrapping the plain workflow
            // ContentAxisRepository, and SectionSpecificAxisRepository is what general consumers
            // receive.
            Container.Bind<IAxisRepository>().WithId(EquipmentID).To<ContentAxisRepository<InstallableProduct>>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAxisRepository>>();
            Container.Bind<IAxisRepository>().To<ContentAxisRepository<InstallableWorkflow>>()
                .WhenInjectedInto<WorkflowAxisOverrideRepository>();
            Container.Bind<IAxisRepository>().WithId(WorkflowID).To<WorkflowAxisOverrideRepository>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAxisRepository>>();
            Container.Bind<IAxisRepository>().WithId(SitePlannerID).To<ContentAxisRepository<InstallableSite>>()
                .WhenInjectedInto<SectionSpecificSourceSelector<IAxisRepository>>();
            Container.Bind<SectionSpecificSourceSelector<IAxisRepository>>()
                .WhenInjectedInto<SectionSpecificAxisRepository>();
            Container.Bind<IAxisRepository>().To<SectionSpecificAxisRepository>().AsSingle();

            Container.Bind<IARSimulationService>().To<ARSimulationService>().AsSingle();
            Container.Bind<IVRSimulationService>().To<VRSimulationService>().AsSingle();
            Container.Bind<IConfigurationService>().To<ConfigurationService>().AsSingle();

            //Time estimation
            Container.Bind<IEstimatedDurationTimeTable>().FromInstance(_estimatedDurationTimeTable);
            Container.Bind<ITimeEstimationService<WorkflowSubStep>>().To<EstimatedSubStepDurationService>().AsSingle();
            Container.Bind<ITimeEstimationService<WorkflowStep>>().To<EstimatedStepDurationService>().AsSingle();
            Container.Bind<ITimeEstimationService<WorkflowPhase>>().To<EstimatedPhaseDurationService>().AsSingle();
            Container.Bind<ITimeEstimationService<InstallableWorkflow>>().To<EstimatedWorkflowDurationService>().AsSingle();
            Container.Bind<ICurrentEntityProvider<WorkflowSubStepSimulationSetup>>().To<CurrentWorkflowSubStepSimulationSetupProvider>().AsSingle();

            //Time tracking
            Container.Bind<ITimeTrackingService>().To<TimeTrackingService>().AsSingle();
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<TimeTrackingRepository>();
            // Time tracking is persisted through the local loader under "TimeTracking.json".
            Container.Bind<ITimeTrackingRepository>().To<TimeTrackingRepository>().AsSingle()
                .WithArguments("TimeTracking.json");

            // The plain AxisTargetStateListener is built only for
            // ProductDependentAxisTargetStateListener. The wrapper is the single instance behind
            // both the provider and listener contracts.
            Container.Bind<AxisTargetStateListener>().WhenInjectedInto<ProductDependentAxisTargetStateListener>();
            Container.Bind<IAxisTargetStateProvider, IAxisTargetStateListener>().To<ProductDependentAxisTargetStateListener>().AsSingle();

            //Language
            Container.Bind<IUserMenuLanguageView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<ILanguageProviderService>().To<LanguageProviderService>().AsSingle();
            Container.Bind<ILanguageSelectionService>().To<LanguageSelectionService>().AsSingle();
            Container.Bind<ILanguageKeyResolver>().To<LanguageKeyResolver>().AsSingle();
            Container.Bind<ICurrentLanguageService>().To<CurrentLanguageService>().AsSingle();
            Container.Bind<UserMenuLanguagePresenter>().AsSingle();

            //App section
            Container.Bind<CurrentAppSectionService>().AsSingle();
            Container.Bind<ICurrentAppSectionProvider>().To<CurrentAppSectionService>().FromResolve();
            Container.Bind<ICurrentAppSectionSelector>().To<CurrentAppSectionService>().FromResolve();
            // Other consumers get the section change stream directly as IObservable<AppSection>,
            // taken from the shared CurrentAppSectionService through its provider contract.
            Container.Bind<IObservable<AppSection>>().FromResolveGetter<ICurrentAppSectionProvider>(o => o.OnAppSectionChanged);

            //Runtime translations
            Container.Bind<IDataLoader>().FromResolve(RemoteID)
                .WhenInjectedIntoID<DataRepository<TranslationEntryRemoteData>>(RemoteID);
            Container.Bind<IDataLoader>().FromResolve(LocalID)
                .WhenInjectedIntoID<DataRepository<TranslationEntryRemoteData>>("Offline");
            Container.Bind<IRepository<TranslationEntryRemoteData>>().WithId("Offline")
                .To<DataRepository<TranslationEntryRemoteData>>().WithArguments(TranslationsPath)
                .WhenInjectedInto<RepositoryWithOfflineSupport<TranslationEntryRemoteData>>();
            Container.Bind<DataRepository<TranslationEntryRemoteData>>().WithId(RemoteID).AsCached()
                .WithArguments("globals/translations");
            Container.Bind<IRepository<TranslationEntryRemoteData>>().To<DataRepository<TranslationEntryRemoteData>>()
                .FromResolve(RemoteID).WhenInjectedInto<KeyConvertingTranslationDataRepository>();
            Container.Bind<IRepository<TranslationEntryRemoteData>>().To<KeyConvertingTranslationDataRepository>()
                .WhenInjectedInto<CachingRepository<TranslationEntryRemoteData>>();
            Container.Bind<IRepository<TranslationEntryRemoteData>>().To<CachingRepository<TranslationEntryRemoteData>>()
                .WithArguments(TranslationsPath).WhenInjectedIntoID<ReplayRepository<TranslationEntryRemoteData>>("Online");
            Container.Bind<IRepository<TranslationEntryRemoteData>>().WithId("Online")
                .To<ReplayRepository<TranslationEntryRemoteData>>()
                .WhenInjectedInto<RepositoryWithOfflineSupport<TranslationEntryRemoteData>>();
            // The online ReplayRepository receives UserSessionResetTrigger as its reset trigger.
            // RepositoryWithOfflineSupport, which gets both the "Online" and "Offline"
            // repositories, is the default translation repository.
            Container.Bind<IResetTrigger>().To<UserSessionResetTrigger>()
                .WhenInjectedIntoID<ReplayRepository<TranslationEntryRemoteData>>("Online");
            Container.Bind<IRepository<TranslationEntryRemoteData>>().To<RepositoryWithOfflineSupport<TranslationEntryRemoteData>>().AsSingle();
            // NonLazy builds RuntimeTranslations at startup, which pulls the whole translation
            // chain above into existence.
            Container.Bind<RuntimeTranslations>().AsSingle().NonLazy();

            //Assessment
            Container.Bind<IDataLoader>().FromResolve(LocalID).WhenInjectedInto<AssessmentRepository>();
            // Assessment data is stored through the local loader under "Assessment.json".
            Container.Bind<IAssessmentRepository>().To<AssessmentRepository>().AsSingle()
                .WithArguments("Assessment.json");
            Container.Bind<IAssessmentService>().To<AssessmentService>().AsSingle();
            Container.Bind<ICurrentEntityProvider<WorkflowSubStepAddress>, IEntitySelector<WorkflowSubStepAddress>>()
                .To<CurrentEntityService<WorkflowSubStepAddress>>().AsSingle();
            Container.Bind<IWorkflowSubStepService>().To<WorkflowSubStepService>().AsSingle();

            // SelectingStepRepository is the default step repository. WorkflowStepRepository is
            // cached under WorkflowID and given to both SelectingStepRepository and
            // FilteringStepRepository. The AssessmentID repository is FilteringStepRepository,
            // which applies AssessmentSubStepFilter.
            Container.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().To<SelectingStepRepository>().AsSingle();
            Container.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().WithId(WorkflowID).To<WorkflowStepRepository>().WhenInjectedInto(
                typeof(SelectingStepRepository),
                typeof(FilteringStepRepository)
            );
            Container.Bind<IWorkflowSubStepFilter>().To<AssessmentSubStepFilter>().WhenInjectedIntoID<FilteringStepRepository>(
                AssessmentID);
            Container.Bind<WorkflowStepRepository>().WithId(WorkflowID).AsCached();
            Container.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().FromResolve(WorkflowID)
                .WhenInjectedInto<FilteringStepRepository>();
            Container.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().WithId(WorkflowID).FromResolve(WorkflowID);
            Container.Bind<ISubRepository<WorkflowPhase, WorkflowStep>>().WithId(AssessmentID)
                .To<FilteringStepRepository>().AsSingle();


            //AssessmentScore
            Container.Bind<IAssessmentScoreCountService>().To<AssessmentScoreCountService>().AsSingle();
            // The integer 3 is passed as the step score service's int constructor argument. One
            // instance serves both the scoring and notification contracts.
            Container.Bind<IAssessmentStepScoreService, IAssessmentStepScoreNotificationService>()
                .To<AssessmentStepScoreService>().AsSingle().WithArguments(3);

            //Assessment Summary
            Container.Bind<AssessmentNotificationMessages>().FromComponentInHierarchy().AsSingle();
            Container.Bind<IAssessmentNotificationService>().To<AssessmentNotificationService>().AsSingle();
            Container.Bind<IAssessmentNotificationEmitter>().To<AssessmentNotificationEmitter>().AsSingle();
            Container.Bind<IWorkflowStatusService>().To<WorkflowStatusService>().AsSingle();
            Container.Bind<AssessmentInstructionMessages>().FromComponentInHierarchy().AsSingle();
            Container.Bind<UI.Workflows.IAssessmentSummaryView>().To<UI.Workflows.AssessmentSummaryView>().FromComponentInHierarchy().AsSingle();
            Container.Bind<AssessmentSummaryPresenter>().AsSingle();
            // The summary time service receives the integer 6 as its int constructor argument.
            Container.Bind<IAssessmentSummaryTimeService>().To<AssessmentSummaryTimeService>().AsSingle().WithArguments(6);
            Container.Bind<IAssessmentSummaryService>().To<AssessmentSummaryService>().AsSingle();
            Container.Bind<IUserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption>,
                    IUserRequestNotificationService<AssessmentSummaryRequest, AssessmentSummaryOption>>()
                .To<UserResponseRequestService<AssessmentSummaryRequest, AssessmentSummaryOption>>().AsSingle();
            Container.Bind<SecondaryNavigationForPhaseSelection>().AsSingle();
            
            // InteractionReceiver
            Container.Bind<ICompositeInteractionReceiver>().To<CompositeInteractionReceiver>().AsSingle();
            // One FakeFootPedalController instance serves as both IHotspotHoldReceiver and
            // IControllerWarlock, so both contracts share its state.
            Container.Bind<FakeFootPedalController>().AsSingle();
            Container.Bind<IHotspotHoldReceiver>().To<FakeFootPedalController>().FromResolve();
            Container.Bind<IControllerWarlock>().To<FakeFootPedalController>().FromResolve();

            //Hotspot Info Text
            Container.Bind<HotspotTextResolver>().AsSingle();

            // Siteplanner
            Container.Bind<IValTokenProvider>().To<ValTokenProvider>().AsSingle().Lazy();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<ValTokenProvider>();

            Container.Bind<IValTokenProvider>().WithId(SitePlannerPublicContent).To<ValSamplesTokenProvider>().AsSingle()
                .WithArguments(_environmentConfiguration.GetSampleSitesConfiguration.openAccessKey,
                    _environmentConfiguration.GetSampleSitesConfiguration.userEmailId).Lazy();
            Container.Bind<IDataLoader>().FromResolve(RemoteID).WhenInjectedInto<ValSamplesTokenProvider>();
            // The configured URL is turned into a Uri at install time, and only the
            // SitePlannerPublicContent token provider receives this connection. The Uri
            // constructor throws if the string is not an absolute URI.
            Container.Bind<IRemoteConnection>().To<RemoteConnection>()
                .WithArguments(new Uri(_environmentConfiguration.GetEnvironments.GetVALURL))
                .WhenInjectedIntoID<ValSamplesTokenProvider>(SitePlannerPublicContent);

            Container.Bind<SiteAssetBundleLoader>().AsSingle();
            Container.Bind<SiteModelFileLoader>().AsSingle();

            //USER MENU
            Container.Bind<SNSEndpointManager>().FromComponentInHierarchy().AsSingle();
            Container.Bind<AWSSNSCustomUserData>().AsSingle();
            Container.Bind<AWSService_SNS>().AsSingle();
            Container.Bind<AWSSNSCacheData>().AsSingle();

            //Setting worfklow remote path as absolute path for fetching WorkflowVersion, InstallableEntity, ValAssetIDTokens
            Container.Bind<IRemoteLoaderRelativePathProcessor>().FromInstance(null);
            Container.Bind<IRemoteLoaderRelativePathProcessor>().To<WorkflowRemoteLoaderRelativePathProcessor>().AsCached().
                WhenInjectedInto(typeof(RemoteWorkflowVersionRepository), typeof(InstallableEntitySelectionPresenter<InstallableWorkflow>),typeof(EntityInstallationService<InstallableWorkflow>));
            
            //Setting device remote path as absolute path for fetching DeviceVersion, InstallableEntity
            Container.Bind<IRemoteLoaderRelativePathProcessor>().To<DeviceRemoteLoaderRelativePathProcessor>()
                .AsCached()
                .WhenInjectedInto(typeof(RemoteDeviceVersionRepository),
                    typeof(InstallableEntitySelectionPresenter<InstallableProduct>),typeof(EntityInstallationService<InstallableProduct>));
            
            // VAL
            Container.Bind<IValTokens>().To<ValTokens>().AsSingle();

            // ValTokens receives the SitePlannerPublicContent token provider, not the default
            // ValTokenProvider.
            Container.Bind<IValTokenProvider>().FromResolve(SitePlannerPublicContent).WhenInjectedInto<ValTokens>();

            Container.Bind<ISiteType>().To<SiteType>().AsSingle();
            
            // Same null default pattern: only DataRepository<SiteData> and
            // ContentEntityStorage<SiteData> receive SiteplannerRelativePathProcessor, and all
            // other consumers get null.
            Container.Bind<IRelativePathProcessor>().FromInstance(null);
            Container.Bind<IRelativePathProcessor>().To<SiteplannerRelativePathProcessor>().AsSingle().
                WhenInjectedInto(typeof(DataRepository<SiteData>), typeof(ContentEntityStorage<SiteData>));

            
            // CachePanel
            Container.Bind<ICacheEntity>().To<CacheEntity>().AsSingle().WithArguments(_environmentConfiguration.GetCachedData);
            Container.Bind<ICacheContentHandler>().To<CacheContentHandler>().AsSingle();

            // NonLazy creates the remote thumbnail path repository at startup, as the last
            // binding.
            Container.Bind<RemoteThumbnailPathRepository>().AsSingle().NonLazy();
        }


    }

}
