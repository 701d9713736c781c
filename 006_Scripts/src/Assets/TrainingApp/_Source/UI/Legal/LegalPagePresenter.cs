/*
 * Builds a tabbed legal page view from every LegalPage in the repository and records the user's
 * data consent choice. A reload event clears the view and subscribes to the repository again,
 * creating one header and one content entry per delivered page. Each page also reapplies the
 * button state from the session's stored consent. Header clicks from the view and pages pushed
 * through the selection observable both go through HandleHeaderSelection. It shows the accept and
 * reject buttons only for the key equal to DataConsentKey, then shows the view and that key's
 * content. Dispose unhooks the reload event and ends both subscriptions.
 */
#nullable enable
using System;

using JetBrains.Annotations;

using Zallabex.TrainingApp.Domain;

using UniRx;

namespace Zallabex.TrainingApp.UI.Legal
{
    public sealed class LegalPagePresenter : IDisposable
    {
        [NotNull] private readonly IRepository<LegalPage> _legalRepository;
        private readonly ILegalPageView _view;
        [NotNull] private readonly IDisposable _selectionSubscription;
        private readonly ISessionProvider _currentSession;
        [NotNull] private readonly ILegalPagesReloadEvent _reloadEvent;

        [NotNull]
        public string DataConsentKey { get; set; } = "data consent";
        /// <summary>
        /// Null until the first reload; afterwards holds the repository stream of the latest
        /// reload.
        /// </summary>
        [CanBeNull] private IDisposable _buildSubscription;

        internal LegalPagePresenter([NotNull] ILegalPageView view,
                                    [NotNull] IObservable<LegalPage> pageSelection,
                                    [NotNull] ISessionProvider sessionProvider,
                                    [NotNull] ILegalPagesReloadEvent reloadEvent,
                                    [NotNull] IRepository<LegalPage> repository)
        {
            if (pageSelection == null)
            {
                throw new ArgumentNullException(nameof(pageSelection));
            }

            if (reloadEvent == null)
            {
                throw new ArgumentNullException(nameof(reloadEvent));
            }

            _currentSession = sessionProvider ?? throw new ArgumentNullException(nameof(sessionProvider));
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.HeaderSelected += HandleHeaderSelection;
            _view.Accepted += HandleAccepted;
            _view.Rejected += HandleRejected;
            _legalRepository = repository ?? throw new ArgumentNullException(nameof(repository));
            // Subscribed at once, so a page can be selected before any reload has created its
            // header and content.
            _selectionSubscription = pageSelection.Subscribe(HandlePageSelection);
            _reloadEvent = reloadEvent;
            _reloadEvent.ReloadTriggered += HandleReloadTriggered;
        }

        public void Dispose()
        {
            _reloadEvent.ReloadTriggered -= HandleReloadTriggered;
            _selectionSubscription.Dispose();
            _buildSubscription?.Dispose();
            _buildSubscription = null;
        }

        private void HandleRejected()
        {
            // Subscribe() starts the consent change; its result is not used, and the buttons
            // update without waiting for it.
            _currentSession.CurrentSession.UserInformation.ChangeConsent(DataConsent.Rejected).Subscribe();
            // SetButtonState disables the button whose flag is true, so after a rejection only
            // Accept stays clickable.
            _view.SetButtonState(false, true);
        }

        private void HandleAccepted()
        {
            _currentSession.CurrentSession.UserInformation.ChangeConsent(DataConsent.Accepted).Subscribe();
            _view.SetButtonState(true, false);
        }


        private void HandleHeaderSelection([NotNull] string key)
        {
            // Exact string equality with the default "data consent"; any other key, including one
            // differing only in case, hides the buttons.
            if (key == DataConsentKey)
            {
                _view.ShowButtons();
            }
            else
            {
                _view.HideButtons();
            }

            _view.Show();
            _view.ShowContent(key);
        }

        private void HandlePageSelection([NotNull] LegalPage page)
        {
            HandleHeaderSelection(page.Key);
        }

        private void HandleReloadTriggered()
        {
            // Ending the previous stream first stops pages from an older reload from adding
            // entries after Clear has run.
            _buildSubscription?.Dispose();
            _buildSubscription = null;
            ReloadPages();
        }

        private void ReloadPages()
        {
            // Clear removes the previous entries. Otherwise a page key seen again would overwrite
            // its dictionary slot and leave the old header and content objects in the scene.
            _view.Clear();
            _buildSubscription = _legalRepository.GetAll().ObserveOnMainThread()
                .Subscribe(CreateLegalPage);
        }


        private void CreateLegalPage([NotNull] LegalPage page)
        {
            _view.CreateHeader(page.Key, page.Title);
            _view.CreateContent(page.Key, page.Content);

            // Read from the session each time a page arrives, so the button state follows the
            // latest stored value.
            var currentDataConsent = _currentSession.CurrentSession.UserInformation.DataConsent;

            // Any value other than Accepted or Rejected leaves the buttons as they were.
            if (currentDataConsent == DataConsent.Accepted)
            {
                _view.SetButtonState(true, false);
            }
            else if (currentDataConsent == DataConsent.Rejected)
            {
                _view.SetButtonState(false, true);
            }
        }
    }
}
