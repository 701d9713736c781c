/*
 * Feeds the current user's e-mail, organization and full name into a view, both at construction
 * and on every later session change. Sessions are relayed through a Subject filtered to those
 * carrying user information, so a session without it leaves the view unchanged.
 */
using JetBrains.Annotations;
using System;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserInformationPresenter : IDisposable
    {
        [NotNull]
        private readonly ISubject<IUserSession> _sessions;
        [NotNull]
        private readonly IDisposable _subscription;
        [NotNull]
        private readonly IUserInformationView _view;

        internal UserInformationPresenter([NotNull] IUserInformationView view, [NotNull] ISessionProvider sessionProvider)
        {
            if (sessionProvider == null) throw new ArgumentNullException(nameof(sessionProvider));

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _sessions = new Subject<IUserSession>();
            // The subscription is made before the first OnNext, so the current session pushed two
            // lines below reaches the view.
            _subscription = _sessions.Where(s => s.UserInformation != null).Subscribe(HandleSessionChange);
            sessionProvider.SessionChanged += _sessions.OnNext;
            _sessions.OnNext(sessionProvider.CurrentSession);
        }

        /// <summary>
        /// Only the Subject subscription is ended here.
        /// </summary>
        public void Dispose() { _subscription.Dispose(); }

        private void HandleSessionChange([NotNull] IUserSession session)
        {
            IUserInformation info = session.UserInformation;

            _view.SetEMail(info.EMail);
            _view.SetOrganization( info.Organization );
            _view.SetUserName(info.FullName);
        }
    }
}
