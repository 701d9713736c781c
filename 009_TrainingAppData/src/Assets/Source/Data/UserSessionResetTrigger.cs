/*
 * Raises Reset whenever the session changes or the current session logs out. On each change it
 * moves its LoggedOut handler from the old session to the new one, so a logout can fire Reset only
 * through the latest session.
 */
using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Data
{
    public sealed class UserSessionResetTrigger : IResetTrigger
    {
        [NotNull]
        private IUserSession _currentSession;

        public UserSessionResetTrigger([NotNull] ISessionProvider sessionProvider)
        {
            sessionProvider.SessionChanged += HandleSessionChange;
            // The field is assigned first so the removal in HandleSessionChange targets a real
            // session, and removing a handler that was never attached does nothing. The Reset
            // raised here has no subscribers yet.
            HandleSessionChange(_currentSession = sessionProvider.CurrentSession);
        }

        public event Action Reset;

        private void HandleSessionChange([NotNull] IUserSession session)
        {
            _currentSession.LoggedOut -= OnReset;
            OnReset();
            _currentSession = session;
            _currentSession.LoggedOut += OnReset;
        }

        private void OnReset() => Reset?.Invoke();
    }
}
