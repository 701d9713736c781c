/*
 * Holds user details fixed at construction and answers every consent and feedback call with
 * constant values or empty observables, so nothing is synchronised or stored. Data consent always
 * reads as Rejected and terms of use as Accepted. The consent events drop their subscribers, so
 * they never fire.
 */
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using System;
using UniRx;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    /// <see cref="IUserInformation"/> that doesn't sync, like <see cref="CognitoUserInformation"/>, throw or change.
    /// </summary>
    internal sealed class OfflineUserInformation : IUserInformation
    {
        #region Construction

        public OfflineUserInformation
        ([NotNull] string email, [CanBeNull] string fullName, [CanBeNull] string organization,
            [CanBeNull] string areSitesAvailable, [CanBeNull] string isTechnicianTrainingAvailable)
        {
            // Only the email is required; the other details may be null and are kept as given.
            EMail = email ?? throw new ArgumentNullException(nameof(email));

            FullName = fullName;
            Organization = organization;
            // int.TryParse returns false for null or non-numeric text, so only a positive integer
            // enables the flag: "2" gives true, while "0", "-1", "yes" or null give false.
            AreSitesAvailable = int.TryParse(areSitesAvailable, out int sites) && sites > 0;
            IsTechnicianTrainingAvailable = int.TryParse(isTechnicianTrainingAvailable, out int technician) && technician > 0;
        }

        #endregion // Construction

        #region IUserInformation

        #region Events
        /// <summary>
        /// The add and remove accessors are empty, so handlers are discarded and the event can
        /// never be raised.
        /// </summary>
        public event Action<DataConsent> DataConsentChanged { add { } remove { } }
        public event Action<TermsOfUse> TermsOfUseConsentChanged { add { } remove { } }
        #endregion // Events

        public DataConsent DataConsent => DataConsent.Rejected;
        public TermsOfUse TermsOfUse => TermsOfUse.Accepted;

        #region Constant User Information
        public string EMail { get; }
        public string FullName { get; }
        public string Organization { get; }
        public bool AreSitesAvailable { get; }
        public bool IsTechnicianTrainingAvailable { get; }
        #endregion // Constant User Information

        #endregion // IUserInformation

        #region IUserInformation methods
        /// <summary>
        /// Emits a single false and completes, so feedback always appears unavailable.
        /// </summary>
        public IObservable<bool> CanSupplyFeedback(IFeedbackRequestRepository feedbackRepository)
            => Observable.Return(false);

        /// <summary>
        /// Completes without emitting a value, and the consent values above stay as they are.
        /// </summary>
        public IObservable<Unit> ChangeConsent(DataConsent consent) => Observable.Empty<Unit>();

        public IObservable<Unit> ChangeTermsOfUseConsent(TermsOfUse consent) => Observable.Empty<Unit>();

        public IObservable<Unit> CommitFeedback(IFeedbackRequestRepository feedbackRepository)
            => Observable.Empty<Unit>();
        #endregion // IUserInformation methods
    }
}
