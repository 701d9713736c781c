/*
 * Routes GetAll to either an online or an offline repository, chosen by the authentication state
 * of the current user session. The constructor picks the starting repository and listens to both
 * the session provider and the session's logout event; a new session re-runs the choice, while a
 * logout forces the offline one. Each GetAll call asks whichever repository is current at that
 * moment.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Zenject;


namespace Zallabex.TrainingApp
{
    public sealed class RepositoryWithOfflineSupport<T> : IRepository<T>
    {
        public RepositoryWithOfflineSupport(
            [Inject(Id = OnlineID)]                 [NotNull] IRepository<T> onlineRepository,
            [Inject(Id = OfflineID)]                [NotNull] IRepository<T> offlineRepository,
            [NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null) throw new ArgumentNullException(nameof(sessionProvider));
            _onlineRepository = onlineRepository
                     ?? throw new ArgumentNullException(nameof(onlineRepository));
            _offlineRepository = offlineRepository
                     ?? throw new ArgumentNullException(nameof(offlineRepository));

            _currentSession = sessionProvider.CurrentSession;
            // Must follow the two repository assignments, since GetMatchingRepository returns one
            // of those fields and would give null before them.
            _currentRepository = GetMatchingRepository(_currentSession.Authenticated);
            _currentSession.LoggedOut += HandleUserLogOut;

            sessionProvider.SessionChanged += HandleSessionChange;
        }


        /// <inheritdoc cref="IRepository{T}.GetAll"/>
        public IObservable<T> GetAll()
        {
            return _currentRepository.GetAll();
        }


        private void HandleSessionChange([NotNull] IUserSession userSession)
        {
            // Detaches from the previous session first so its later logout no longer switches this
            // repository while another session is current.
            _currentSession.LoggedOut -= HandleUserLogOut;

            _currentSession = userSession;
            _currentSession.LoggedOut += HandleUserLogOut;

            // Re-chooses by the new session's state, so a new authenticated session switches back
            // to online after a logout had forced offline.
            SetCurrentRepository(GetMatchingRepository(_currentSession.Authenticated));
        }


        private void HandleUserLogOut()
        {
            SetCurrentRepository(_offlineRepository);
        }


        /// <summary>
        /// Only Authenticated maps to online; every other state falls back to offline.
        /// </summary>
        [NotNull]
        private IRepository<T> GetMatchingRepository(AuthenticationState state) =>
            state switch
            {
                AuthenticationState.Authenticated => _onlineRepository,
                _ => _offlineRepository
            };


        private void SetCurrentRepository([NotNull] IRepository<T> repository)
        {
            _currentRepository = repository;
        }


        /// <summary>
        /// <see cref="IInstaller.InstallBindings"/> uses this ID to inject the online repository
        /// with a repository to fetch data from.
        /// </summary>
        [NotNull]
        public const string OnlineID = "Online";

        /// <summary>
        /// <see cref="IInstaller.InstallBindings"/> injects the offline repository with one that is
        /// appropriate for offline use.
        /// </summary>
        [NotNull]
        public const string OfflineID = "Offline";

        [NotNull]
        private IRepository<T> _currentRepository;

        [NotNull]
        private IUserSession _currentSession;

        [NotNull]
        private readonly IRepository<T> _offlineRepository;

        [NotNull]
        private readonly IRepository<T> _onlineRepository;
    }
}
