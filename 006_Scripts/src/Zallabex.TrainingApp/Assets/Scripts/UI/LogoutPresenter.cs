/*
 * Connects a log-out view to the session: each LogOutRequested from the view first hides the user
 * menu and then logs out through the session provider.
 */
using System;
using JetBrains.Annotations;
using Zenject;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A presenter for log out.
    /// </summary>
    internal sealed class LogOutPresenter
    {
        internal LogOutPresenter(
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] ILogOutView view, UserMenuPresenter userMenuPresenter)
        {
            // Both arguments are checked before subscribing, so a failed construction leaves no
            // handler attached.
            if (sessionProvider == null)
            {
                throw new ArgumentNullException(nameof(sessionProvider));
            }

            if (view == null)
            {
                throw new ArgumentNullException(nameof(view));
            }

            view.LogOutRequested += () =>
            {
                userMenuPresenter.HideUserMenu();
                sessionProvider.LogOut();
            };
        }
    }
}
