using FrankenBit.Utilities;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Feedback;
using Zallabex.TrainingApp.UI.Legal;

// ReSharper disable once CheckNamespace
namespace Zallabex.TrainingApp
{
    /// <summary>
    /// The Main scene's top state: the authentication until the session is signed in, the data consent while the
    /// session has given none, then the authenticated application (dashboard and sections) until the session logs out;
    /// a session restored offline (the stored user without the network) goes on to the application too. The log out
    /// closes the feedback dialog and the legal pages it leaves open.
    /// </summary>
    /// <seealso cref="MachineStateBase" />
    internal sealed class MainState : MachineStateBase
    {
        internal MainState(
            [NotNull] ISessionProvider sessionProvider,
            [NotNull] AuthenticatingState authenticating,
            [NotNull] ConsentState consent,
            [NotNull] AuthenticatedMainState authenticated,
            [NotNull] IFeedbackView feedback,
            [NotNull] ILegalPageView legalPages,
            [NotNull] ILegalPageViewHardcoded legalPagesFixed)
        {
            bool SignedIn() => sessionProvider.CurrentSession.Authenticated == AuthenticationState.Authenticated;
            bool Offline() => sessionProvider.CurrentSession.Authenticated == AuthenticationState.Offline;
            bool Consented() => sessionProvider.CurrentSession.UserInformation.DataConsent != DataConsent.Unknown;

            AddTransition(DefaultState.Enter, authenticating).When(_ => !SignedIn() && !Offline());
            AddTransition(DefaultState.Enter, consent).When(_ => !Consented());
            AddTransition(DefaultState.Enter, authenticated);
            AddTransition(authenticating, consent).When(_ => SignedIn() && !Consented());
            AddTransition(authenticating, authenticated).When(_ => SignedIn());
            AddTransition(consent, authenticated);
            AddTransition(authenticated, authenticating).When(_ => !SignedIn() && !Offline()).OnTransition((_, _) =>
            {
                feedback.Hide();
                legalPages.Hide();
                legalPagesFixed.Hide();
            });
        }
    }
}
