/*
 * Fills a data consent view with the title and content of one legal page, chosen by key, once the
 * user session becomes authenticated. The constructor hooks session changes. Each change drops any
 * pending repository load, and an authenticated session starts a new GetAll subscription observed
 * on the main thread. CreatePage ignores pages whose key differs from PageKey, and on the first
 * match it disposes the subscription before filling the view. Dispose unhooks the session handler
 * and ends any pending load.
 */
#nullable enable
using System;

using JetBrains.Annotations;

using Zallabex.TrainingApp.Domain;

using UniRx;

namespace Zallabex.TrainingApp.UI.Legal
{
    public sealed class DataConsentPresenter : IDisposable
    {
        private readonly IDataConsentView _view;
        [NotNull] private readonly IRepository<LegalPage> _legalRepository;
        [NotNull] private readonly ISessionProvider _sessionProvider;

        /// <summary>
        /// Null whenever no load is pending; every session change replaces it.
        /// </summary>
        [CanBeNull] private IDisposable _subscription;

        [NotNull]
        public string PageKey { get; set; } = "data consent";

        internal DataConsentPresenter([NotNull] IDataConsentView view,
                                      [NotNull] IRepository<LegalPage> legalRepository,
                                      [NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null)
            {
                throw new ArgumentNullException(nameof(sessionProvider));
            }

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _legalRepository = legalRepository ?? throw new ArgumentNullException(nameof(legalRepository));
            _sessionProvider = sessionProvider;
            sessionProvider.SessionChanged += HandleSessionChanged;
        }

        public void Dispose()
        {
            _sessionProvider.SessionChanged -= HandleSessionChanged;
            _subscription?.Dispose();
            _subscription = null;
        }

        private void HandleSessionChanged([NotNull] IUserSession session)
        {
            _subscription?.Dispose();
            _subscription = null;

            // Any other state leaves no subscription, so a session that stops being authenticated
            // also stops an unfinished load.
            if (session.Authenticated == AuthenticationState.Authenticated)
            {
                _subscription = _legalRepository.GetAll()
                    .ObserveOnMainThread()
                    .Subscribe(CreatePage);
            }
        }

        private void CreatePage([NotNull] LegalPage page)
        {
            if (page.Key != PageKey)
            {
                return;
            }

            // Stopping after the first match means a later page with the same key never overwrites
            // the view.
            _subscription?.Dispose();
            _subscription = null;

            _view.SetHeader(page.Title);
            _view.SetText(page.Content);
        }
    }
}
