/*
 * Keeps the user menu's open state and fades the view to match. A toggle command flips the state,
 * while a backdrop click or HideUserMenu always closes it.
 */
using System;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserMenuPresenter
    {
        [NotNull]
        private readonly IUserMenuView _view;
        /// <summary>
        /// Starts false, so the first toggle fades the menu in.
        /// </summary>
        private          bool          _visible;

        internal UserMenuPresenter([NotNull] IUserMenuView view, [NotNull] IUserMenuToggleCommandInvocation toggle)
        {
            if( toggle == null ) { throw new ArgumentNullException( nameof(toggle) ); }

            _view = view ?? throw new ArgumentNullException( nameof(view) );
            toggle.Invoked        += HandleToggle;
            _view.BackdropClicked += HandleBackdropClick;
        }

        private void HandleBackdropClick()
        {
            // Reset here so the next toggle opens the menu instead of closing it again.
            _visible = false;
            _view.FadeOut();
        }

        private void HandleToggle()
        {
            _visible = !_visible;

            if( _visible ) { _view.FadeIn(); }
            else { _view.FadeOut(); }
        }
        public void HideUserMenu()
        {
            HandleBackdropClick();
        }
    }
}
