using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Opens and closes the user menu from the navigation bar.
    /// </summary>
    internal sealed class NavigationBarPresenter
    {
        internal NavigationBarPresenter([NotNull] INavigationBarView view, [NotNull] IUserMenuToggleCommand userMenuToggle)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (userMenuToggle == null) throw new ArgumentNullException(nameof(userMenuToggle));

            view.MenuTriggered += userMenuToggle.Invoke;
        }
    }
}
