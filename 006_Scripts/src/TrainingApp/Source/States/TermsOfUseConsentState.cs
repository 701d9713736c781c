/*
 * Shows a terms-of-use consent view, records acceptance when the view raises Accepted, and on exit
 * hides the view and sends the recorded consent to the current session's user information.
 * Completed turns true once consent leaves Unknown. Each Exit disposes the previous send
 * subscription before starting a new one, and Dispose releases the last.
 */
namespace Zallabex.TrainingApp
{
    using System;
    using Domain;
    using FrankenBit.Utilities;
    using JetBrains.Annotations;
    using UniRx;
    using UI.Legal;

    internal sealed class TermsOfUseConsentState : IDisposable, IState
    {
        [NotNull]
        private readonly ITermsOfUseConsentView _view;

        [NotNull]
        private readonly ISessionProvider _session;

        private TermsOfUse _consent;
        [CanBeNull]
        private IDisposable _subscription;

        internal TermsOfUseConsentState([NotNull] ITermsOfUseConsentView view, [NotNull] ISessionProvider currentSession)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.Accepted += () => _consent = TermsOfUse.Accepted;
            _session = currentSession;
        }

        public bool Completed => _consent != TermsOfUse.Unknown;

        #region IDisposable Members

        public void Dispose()
        {
            _subscription?.Dispose();
        }

        #endregion

        #region Implementation of IState

        public void Enter()
        {
            // Resetting here means an acceptance from an earlier visit cannot complete the state
            // on re-entry.
            _consent = TermsOfUse.Unknown;
            _view.Show();
        }

        public void Exit()
        {
            _view.Hide();

            _subscription?.Dispose();
            // Subscribe starts the consent change, and the handle is kept so it can be cancelled
            // later.
            _subscription = _session.CurrentSession.UserInformation.ChangeTermsOfUseConsent(_consent).Subscribe();
        }

        public void Update(float deltaTime)
        {
        }

        #endregion
    }
}
