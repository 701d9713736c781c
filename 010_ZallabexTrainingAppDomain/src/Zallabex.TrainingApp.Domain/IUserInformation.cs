using System;
using JetBrains.Annotations;
using UniRx;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides access to a authenticated user's information.
    /// </summary>
    public interface IUserInformation
    {
        /// <summary>
        /// Fires as soon as the users's data consent state has
        /// changed.
        /// </summary>
        event Action<DataConsent> DataConsentChanged;

        /// <summary>
        /// Gets a <see cref="DataConsent"/> indicating whether the
        /// current user has agreed to share data about her or his
        /// usage behavior.
        /// </summary>
        DataConsent DataConsent { get; }
        
        /// <summary>
        /// Fires as soon as the users's terms of use consent state has
        /// changed.
        /// </summary>
        event Action<TermsOfUse> TermsOfUseConsentChanged;

        /// <summary>
        /// Gets a <see cref="TermsOfUse"/> indicating whether the
        /// current user has agreed to the Legal Terms & Conditions.
        /// </summary>
        TermsOfUse TermsOfUse { get; }

        /// <summary>
        /// Gets the user's associated email address.
        /// </summary>
        [NotNull]
        string EMail { get; }

        /// <summary>
        /// Gets the user's full name.
        /// </summary>
        [CanBeNull]
        string FullName { get; }

        /// <summary>
        /// Gets the user's organization.
        /// </summary>
        [CanBeNull]
        string Organization { get; }

        /// <summary>
        /// Gets the user's organization's allowed status for VAL sites.
        /// </summary>
        [CanBeNull]
        bool AreSitesAvailable { get; }

        /// <summary>
        /// Gets the user's organization's allowed status for Technician training sites.
        /// </summary>
        [CanBeNull]
        bool IsTechnicianTrainingAvailable { get; }

        /// <summary>
        /// Evaluates whether the conditions to supply feedback are met
        /// </summary>
        /// <returns>A observable, which signals the asynchronous
        /// retrieval.</returns>
        [NotNull]
        IObservable<bool> CanSupplyFeedback([NotNull] IFeedbackRequestRepository feedbackRepository);

        /// <summary>
        /// Changes the user's consent state and persists the change.
        /// </summary>
        /// <param name="consent">A <see cref="DataConsent"/>.</param>
        [NotNull]
        IObservable<Unit> ChangeConsent(DataConsent consent);

        /// <summary>
        /// Changes the user's consent state to the legal terms and persists the change.
        /// </summary>
        /// <param name="consent">A <see cref="TermsOfUse"/>.</param>
        [NotNull]
        IObservable<Unit> ChangeTermsOfUseConsent(TermsOfUse consent);

        /// <summary>
        /// Commits the intent to supply feedback to the repository
        /// and stores the current time as the request time. 
        /// Does not send feedback itself.
        /// </summary>
        [NotNull]
        IObservable<Unit> CommitFeedback([NotNull] IFeedbackRequestRepository feedbackRepository);
    }
}
