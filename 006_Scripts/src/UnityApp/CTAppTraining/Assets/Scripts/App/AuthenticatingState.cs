/*
 * Runs the login part of the app as a nested state machine. It starts in regular login, moves to a
 * new-password or reset-password state when a completed login returns a session of the matching
 * kind, and loops back into login when the session is not authenticated. A private flag moves any
 * login sub-state into the site planner section and back again. The flag is set when the login
 * view reports that sample sites were launched, and cleared by the navigation bar's login-back
 * event or on entry. On exit the legal page view handles preferences and the login view fades out.
 */
using System;
using FrankenBit.Utilities;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.UI;
using Zallabex.TrainingApp.UI.Legal;
using JetBrains.Annotations;
using UnityEngine;
using Zenject;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A state that handles the authentication.
    /// </summary>
    /// <seealso cref="MachineStateBase" />
    /// <seealso cref="IDisposable" />
    internal sealed class AuthenticatingState : MachineStateBase, IDisposable
    {
        [NotNull]
        private readonly ILoginView _view;
        /// <summary>
        /// Filled by Zenject field injection after the constructor has run, so it can only be used
        /// from later callbacks such as OnExit.
        /// </summary>
        [Inject]
        private readonly ILegalPageViewHardcoded _legalPageViewHardcoded = default;
        private readonly INavigationBarView _navigationBar;
        /// <summary>
        /// Set by the sample-sites handler and cleared by LoginButtonPressed and OnEnter; the site
        /// planner transitions below read it whenever they are evaluated.
        /// </summary>
        private bool _sitePlannerSamplesLaunched;

        /// <summary>
        /// Initializes a new instance of the <see cref="AuthenticatingState"/> class.
        /// </summary>
        /// <param name="view">The login UI.</param>
        /// <param name="regularLogin">The typical login state.</param>
        /// <param name="setNewPasswordFactory">The factory that creates instances of the set new password state.</param>
        /// <param name="resetPasswordFactory">The factory that creates instances of the reset password state.</param>
        /// <param name="navigationBar">The application's navigation bar.</param>
        /// <param name="sitePlannerSection">The site planner section state.</param>
        /// <exception cref="ArgumentNullException">Any of the parameters is <c>null</c>.</exception>
        internal AuthenticatingState(
            [NotNull] ILoginView view,
            [NotNull] RegularLoginState regularLogin,
            [NotNull] SetNewPasswordState.Factory setNewPasswordFactory,
            [NotNull] ResetPasswordState.Factory resetPasswordFactory,
            [NotNull] INavigationBarView navigationBar,
            [NotNull] SitePlannerSectionState sitePlannerSection)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _navigationBar = navigationBar ?? throw new ArgumentNullException(nameof(navigationBar));
            if (sitePlannerSection == null)
            {
                throw new ArgumentNullException(nameof(sitePlannerSection));
            }

            _view.SampleSitesLaunched += HandleSampleSitesLaunched;
            // Dispose removes this handler again.
            _navigationBar.LoginBack += LoginButtonPressed;

            Transitioning += (s, t) => { Debug.Log($"Authentication transitioning from {s} to {t}..."); };
            AddTransition(DefaultState.Enter, regularLogin);

            // The slots start empty. Each OnTransition below puts a new state from the factory
            // into its slot, so every branch gets a state built from the session that just
            // completed.
            StateSlot<SetNewPasswordState> newPasswordSlot = new StateSlot<SetNewPasswordState>();
            StateSlot<ResetPasswordState> resetPasswordSlot = new StateSlot<ResetPasswordState>();

            // The When check on the session type guarantees that the cast in OnTransition
            // succeeds.
            AddTransition(regularLogin, newPasswordSlot).When(s => s.Completed && s.UserSession is ISetNewPasswordSession)
                .OnTransition((s, t) => t.State = setNewPasswordFactory.Create(
                    (ISetNewPasswordSession) s.UserSession));

            AddTransition(regularLogin, resetPasswordSlot).When(s => s.Completed && s.UserSession is IResetPasswordSession)
                .OnTransition((s, t) => t.State = resetPasswordFactory.Create(
                    (IResetPasswordSession) s.UserSession));

            // A completed login whose session is not authenticated goes back into regular login so
            // the user can try again.
            AddTransition(regularLogin, regularLogin).When(
                s => s.Completed && s.UserSession.Authenticated != AuthenticationState.Authenticated);

            AddTransition(regularLogin, sitePlannerSection).When(
                 _ => _sitePlannerSamplesLaunched);

            AddTransition(resetPasswordSlot, sitePlannerSection).When(_ => _sitePlannerSamplesLaunched);
            AddTransition(newPasswordSlot, sitePlannerSection).When(_ => _sitePlannerSamplesLaunched);

            // Once LoginBack clears the flag, the machine returns to its entry point and shows the
            // login view again, which was hidden when the samples were launched.
            AddTransition(
                sitePlannerSection, DefaultState.Enter).When(
                    _ => !_sitePlannerSamplesLaunched).OnTransition(
                    (s, t) => _view.Show());
        }

        private void LoginButtonPressed()
        {
            _sitePlannerSamplesLaunched = false;
        }

        private void HandleSampleSitesLaunched()
        {
            // Hides the logged-in parts of the navigation bar and the login view before setting
            // the flag that lets the machine move to the site planner.
            _navigationBar.SetLoggedInVisibility(false);
            _sitePlannerSamplesLaunched = true;
            _view.Hide();
        }

        protected override void OnEnter()
        {
            // Resetting the flag here stops a launch from an earlier visit from sending the
            // machine straight back to the site planner.
            _sitePlannerSamplesLaunched = false;
            _view.SetReadOnly(true);
            _view.FadeIn();
        }

        protected override void OnExit()
        {
            _legalPageViewHardcoded.HandlePreferances();
            _view.FadeOut();
        }

        public void Dispose()
        {
            _navigationBar.LoginBack -= LoginButtonPressed;
        }
    }
}
