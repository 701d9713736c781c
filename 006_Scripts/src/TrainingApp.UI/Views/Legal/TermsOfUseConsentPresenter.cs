/*
 * Loads one legal page into the consent view whenever the session changes to an authenticated one.
 * Each session change first drops the previous repository subscription. For an authenticated
 * session it subscribes to all legal pages on the main thread. At a page whose key equals PageKey
 * it sets the view's header and text, then unsubscribes so later pages are ignored. Dispose
 * detaches from session changes and ends any pending subscription.
 */
using System;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.UI.Legal
{
    /// <summary>
    /// Presenter handling the display of the terms of use/data consent agreement.
    /// </summary>
    public sealed class TermsOfUseConsentPresenter : IDisposable
    {
        [NotNull, UsedImplicitly]
        private readonly ITermsOfUseConsentView _view;
        [NotNull, UsedImplicitly]
        private readonly IRepository<LegalPage> _legalRepository;
        [NotNull]
        private readonly ISessionProvider _sessionProvider;

        [CanBeNull]
        private IDisposable _subscription;

        /// <summary>
        /// Gets or sets the key to retrieve the datat consent content.
        /// </summary>
        [NotNull, UsedImplicitly]
        public string PageKey { get; set; } = "data consent";

        internal TermsOfUseConsentPresenter(
            [NotNull] ITermsOfUseConsentView view,
            [NotNull] IRepository<LegalPage> legalRepository,
            [NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null) throw new ArgumentNullException(nameof(sessionProvider));

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _legalRepository = legalRepository ?? throw new ArgumentNullException(nameof(legalRepository));

            _sessionProvider = sessionProvider;
            // Registered at construction and removed only in Dispose.
            _sessionProvider.SessionChanged += HandleSessionChanged;
        }

        public void Dispose()
        {
            _sessionProvider.SessionChanged -= HandleSessionChanged;
            _subscription?.Dispose();
            _subscription = null;
        }

        private void HandleSessionChanged([NotNull] IUserSession session)
        {
            // The old load is cancelled on every change. For a session that is not authenticated
            // nothing new is loaded, and the view keeps its current text.
            _subscription?.Dispose();
            _subscription = null;
            if (session.Authenticated == AuthenticationState.Authenticated)
            {
                _subscription = _legalRepository
                               .GetAll()
                               .ObserveOnMainThread()
                               .Subscribe(CreatePage);
            }
        }

        private void CreatePage([NotNull] LegalPage page)
        {
            // Pages with other keys are skipped while the subscription stays open for further
            // pages.
            if (page.Key != PageKey) { return; }
            _subscription?.Dispose();
            _subscription = null;

            _view.SetHeader(page.Title);
            _view.SetText(page.Content);
        }
    }
}
