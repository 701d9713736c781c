/*
 * Registers the authentication services with the Zenject container. One session state provider
 * type serves three consent and authentication interfaces, and the Cognito and SNS configuration
 * objects come from the serialized environment configuration. Single instances are bound for the
 * session provider, user storage and restore-session state, and the splash screen is taken from
 * the scene.
 */
using Zallabex.Common.Configuration;
using Zallabex.TrainingApp.Authentication;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// An installer for authentication services.
    /// </summary>
    /// <seealso cref="MonoInstaller" />
    internal sealed class AuthenticationInstaller : MonoInstaller
    {
        [SerializeField]
        [AssetsOnly]
        [Required]
        [Tooltip("The setup for the environment configuration.")]
        private EnvironmentConfiguration _environmentConfiguration;

        /// <inheritdoc />
        public override void InstallBindings()
        {
            // Each of these three statements is its own AsCached binding, and Zenject caches per
            // binding, so each interface gets its own cached SessionStateProvider object.
            Container.Bind<IAuthenticationStateProvider>().To<SessionStateProvider>().AsCached();
            Container.Bind<IDataConsentProvider>().To<SessionStateProvider>().AsCached();
            Container.Bind<ITermsOfUseConsentProvider>().To<SessionStateProvider>().AsCached();

            // Reads nested setups from the serialized asset during installation, so a missing
            // asset fails here rather than when a service is resolved.
            Container.Bind<ICognitoConfiguration>().FromInstance(_environmentConfiguration.GetEnvironments.GetCogntioSetup);
            Container.Bind<ISNSConfiguration>().FromInstance(_environmentConfiguration.GetEnvironments.GetSNSSetup);
            Container.Bind<ISessionProvider>().To<CognitoSessionProvider>().AsSingle();
            Container.Bind<IPersistentUserStorage>().To<PersistentUserStorage>().AsSingle();
            Container.BindInstance(_environmentConfiguration);
            Container.Bind<RestoreSessionState>().AsSingle();
            // FromComponentInHierarchy looks up an existing SplashScreen component in the scene
            // instead of creating one.
            Container.Bind<UI.SplashScreen>().FromComponentInHierarchy().AsSingle();
        }
    }
}
