using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Legal;
using JetBrains.Annotations;
using UniRx;
using FrankenBit.Utilities;

namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A state that lets the session consent to the user reporting measurements.
    /// </summary>
    /// <seealso cref="IState" />
    /// <seealso cref="IDisposable" />
    internal sealed class ConsentState : IState, IDisposable
    {
        [NotNull]
        private readonly IDataConsentView _view;
        [NotNull]
        private readonly ISessionProvider _session;

        /// <summary>
        /// The consent is Unknown until the view reports a choice; either answer makes Completed
        /// true.
        /// </summary>
        private DataConsent _consent;
        [CanBeNull]
        private IDisposable _subscription;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConsentState"/> class.
        /// </summary>
        /// <param name="view">The UI that requests the consent.</param>
        /// <param name="currentSession">The current session provider.</param>
        /// <exception cref="ArgumentNullException">Any of the parameters is <c>null</c>.</exception>
        internal ConsentState([NotNull] IDataConsentView view, [NotNull] ISessionProvider currentSession)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));

            _view.Accepted += () => { _consent = DataConsent.Accepted; };
            _view.Rejected += () => { _consent = DataConsent.Rejected; };
            _session = currentSession;
        }

        /// <inheritdoc />
        public bool Completed => _consent != DataConsent.Unknown;

        /// <inheritdoc />
        public void Dispose()
        {
            _subscription?.Dispose();
        }

        /// <inheritdoc />
        public void Enter()
        {
            // Resetting on each entry keeps an answer from an earlier visit from completing the
            // state immediately.
            _consent = DataConsent.Unknown;
            _view.Show();
        }

        /// <inheritdoc />
        public void Exit()
        {
            _view.Hide();
            // A consent request from an earlier exit is disposed before the new one is sent. The
            // last request is disposed with the state.
            _subscription?.Dispose();
            _subscription = _session.CurrentSession.UserInformation.ChangeConsent(_consent).Subscribe();
        }

        /// <inheritdoc />
        public void Update(float deltaTime)
        {
        }
    }
}
