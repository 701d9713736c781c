using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using JetBrains.Annotations;
using UniRx;
using Zallabex.TrainingApp.Domain;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    ///   Holds information about a user fetched by a <see cref="CognitoSessionProvider"/>.
    /// </summary>
    public sealed class CognitoUserInformation : IUserInformation
    {
#region Well-known Cognito attribute names.
        /// <summary>
        /// Cognito prefixes custom attributes with "custom:". "name" is a standard attribute and
        /// has no prefix.
        /// </summary>
        private const string CustomAttributePrefix       = "custom:";
        private const string DataConsentAttributeName    = CustomAttributePrefix + "data_consent";
        private const string TermsOfUseAttributeName     = CustomAttributePrefix + "terms_of_use";
        private const string FeedbackAttributeName       = CustomAttributePrefix + "feedback";
        private const string FirstLoginAttributeName     = CustomAttributePrefix + "first_login";
        private const string LastLoginAttributeName      = CustomAttributePrefix + "last_login";
        private const string FullNameAttributeName       = "name";
        private const string OrganizationAttributeName   = CustomAttributePrefix + "data_organization";
        private const string AreSitesAvailableAttributeName = CustomAttributePrefix + "are_sites_available";
        private const string AccessToTechnicianTrainingAttributeName = CustomAttributePrefix + "technician_training";
#endregion
        /// <summary>
        ///   The value of the feedback index stored server-side when this instance was initialized.
        /// </summary>
        private readonly int _feedbackIndex;
        /// <summary>
        ///   Backing field for <see cref="FullName"/>.
        /// </summary>
        [CanBeNull]
        private readonly string _fullName;
        /// <summary>
        ///   Backing field for <see cref="Organization"/>.
        /// </summary>
        [CanBeNull]
        private readonly string _organization;
        /// <summary>
        ///   The user this information is for.
        /// </summary>
        [NotNull]
        private readonly CognitoUser _user;
        /// <summary>
        ///   Backing field for <see cref="FirstLogin"/>.
        /// </summary>
        [CanBeNull]
        private string _firstLogin;
        /// <summary>
        ///   Backing field for <see cref="LastLogin"/>.
        /// </summary>
        [CanBeNull]
        private string _lastLogin;
        /// <summary>
        ///   Initializes a new instance of the <see cref="CognitoUserInformation"/> class.
        /// </summary>
        /// <param name="user">
        ///   The user this information is for.
        /// </param>
        /// <param name="attributes">
        ///   The user attributes fetched from Cognito.
        /// </param>
        private CognitoUserInformation(
            [NotNull] CognitoUser user, [NotNull] string email, [NotNull] IDictionary<string, string> attributes)
        {
            if (attributes == null) throw new ArgumentNullException(nameof(attributes));
            _user = user ?? throw new ArgumentNullException(nameof(user));
            EMail = email ?? throw new ArgumentNullException(nameof(email));
            // TryGetValue leaves the field null when the attribute is missing, so an absent value
            // reads as null.
            attributes.TryGetValue(FullNameAttributeName, out _fullName);
            attributes.TryGetValue(OrganizationAttributeName, out _organization);
            attributes.TryGetValue(FirstLoginAttributeName, out _firstLogin);
            attributes.TryGetValue(LastLoginAttributeName, out _lastLogin);
            // A missing, unparsable, zero or negative value means false. For example, "1" gives
            // true and "0" gives false.
            AreSitesAvailable = attributes.TryGetValue(AreSitesAvailableAttributeName, out string accessToSitesValues) &&
                int.TryParse(accessToSitesValues, out int accessToSitesResult) &&
                accessToSitesResult > 0;
            IsTechnicianTrainingAvailable = attributes.TryGetValue(AccessToTechnicianTrainingAttributeName, out
                string accessToTechnicianTreaningValue) &&
                int.TryParse(accessToTechnicianTreaningValue, out int accesToTechnicianTreaningResult) &&
                accesToTechnicianTreaningResult > 0;
            // Consent is stored server-side as the enum value minus one. Missing values decode to
            // Unknown.
            DataConsent = DecodeDataConsent(attributes.TryGetValue(DataConsentAttributeName, out string dataConsent) ? dataConsent : null);
            TermsOfUse =
                DecodeTermsOfUseConsent(attributes.TryGetValue(TermsOfUseAttributeName, out string termsOfUse) ? termsOfUse : null);
            // A missing or unparsable feedback index counts as 0.
            if (!attributes.TryGetValue(FeedbackAttributeName, out string feedbackString) ||
                !int.TryParse(feedbackString, out _feedbackIndex))
            {
                _feedbackIndex = 0;
            }
        }
        /// <inheritdoc/>
        public event Action<DataConsent> DataConsentChanged;
        /// <inheritdoc/>
        public event Action<TermsOfUse> TermsOfUseConsentChanged;
        /// <inheritdoc/>
        public DataConsent DataConsent { get; private set; }
        /// <inheritdoc/>
        public TermsOfUse TermsOfUse { get; private set; }
        /// <inheritdoc/>
        public string EMail { get; }
        /// <inheritdoc/>
        public string FullName => _fullName;
        /// <inheritdoc/>
        public string Organization => _organization;
        /// <inheritdoc/>
        public bool AreSitesAvailable { get; }
        /// <inheritdoc/>
        public bool IsTechnicianTrainingAvailable { get; }
        /// <summary>
        ///   The value of the first login date stored server-side, if any.
        /// </summary>
        /// <remarks>
        ///   The format of the string is <c>yyyy-MM-dd HH:mm:ss</c> (<c>Y-m-d H:M:S</c>).
        /// </remarks>
        [CanBeNull]
        internal string FirstLogin => _firstLogin;
        /// <summary>
        ///   Gets the last time this user logged in.
        /// </summary>
        /// <remarks>
        ///   The format of the string is <c>yyyy-MM-dd HH:mm:ss</c> (<c>Y-m-d H:M:S</c>).
        /// </remarks>
        [CanBeNull]
        internal string LastLogin => _lastLogin;
        /// <inheritdoc/>
        public IObservable<bool> CanSupplyFeedback(IFeedbackRequestRepository feedbackRepository) =>
            Observable
                .Return(DataConsent)
                .Where(AcceptedDataConsent)
                .SelectMany(feedbackRepository.HasOlderFeedbackIndex(EMail, _feedbackIndex))
                .DefaultIfEmpty(false);
        /// <inheritdoc/>
        public IObservable<Unit> ChangeConsent(DataConsent consent)
        {
            // The enum value minus one is stored, so an enum value of 2 is sent as "1". This is
            // the inverse of DecodeDataConsent.
            var attributes = new Dictionary<string, string>
            {
                [DataConsentAttributeName] = ((int)consent - 1).ToString(CultureInfo.InvariantCulture)
            };
            // The local value and event change only after the server accepts the update. A failed
            // update leaves DataConsent as it was.
            return
                _user
                .UpdateAttributesAsync(attributes)
                .ToObservable()
                .DoOnCompleted(() => { DataConsent = consent; DataConsentChanged?.Invoke(consent); });
        }
        /// <inheritdoc/>
        public IObservable<Unit> ChangeTermsOfUseConsent(TermsOfUse consent)
        {
            // The same minus-one encoding as data consent is used, inverted by
            // DecodeTermsOfUseConsent.
            var attributes = new Dictionary<string, string>
            {
                [TermsOfUseAttributeName] = ((int)consent - 1).ToString(CultureInfo.InvariantCulture)
            };
            return
                _user
                .UpdateAttributesAsync(attributes)
                .ToObservable()
                .DoOnCompleted(() => { TermsOfUse = consent; TermsOfUseConsentChanged?.Invoke(consent); });
        }
        /// <inheritdoc/>
        public IObservable<Unit> CommitFeedback(IFeedbackRequestRepository feedbackRepository) =>
            feedbackRepository.UpdateFeedbackIndex(EMail, _feedbackIndex);
        /// <summary>
        ///   Loads and parses the attributes of a user as provided by Cognito.
        /// </summary>
        [NotNull]
        internal static IObservable<CognitoUserInformation> Load(
            [NotNull] CognitoUser user, [NotNull] string email)
        {
            if (user == null) throw new ArgumentNullException(nameof(user));
            if (email == null) throw new ArgumentNullException(nameof(email));
            // The request starts as soon as Load is called, not when the result is subscribed to.
            var getUserDetails = user.GetUserDetailsAsync();
            return
                getUserDetails
                    .ToObservable()
                    .Select(
                        response =>
                            response
                                .UserAttributes
                                .ToDictionary(a => a.Name, a => a.Value))
                    .Select(attributes => new CognitoUserInformation(user, email, attributes));
        }
        /// <summary>
        ///   Updates the server with the timestamp of the login moment and invalidates the previous
        ///   value.
        /// </summary>
        [NotNull]
        internal IObservable<CognitoUserInformation> UpdateLoginTimestamps()
        {
            var info  = new Dictionary<string, string>();
            // The timestamp is UTC with invariant culture, in the yyyy-MM-dd HH:mm:ss format
            // documented on LastLogin.
            _lastLogin = DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            info[LastLoginAttributeName] = _lastLogin;
            // The first login is written only when the server has none, and then equals this last
            // login.
            if (_firstLogin == null) info[FirstLoginAttributeName] = _firstLogin = _lastLogin;
            // The local fields are already updated at this point and are not rolled back if the
            // server call fails.
            return
                _user
                .UpdateAttributesAsync(info)
                .ToObservable()
                .Select(_ => this);
        }
        /// <returns>
        ///   <see langword="true"/> if the decoded consent is accepted; otherwise
        ///   <see langword="false"/>.
        /// </returns>
        private static bool AcceptedDataConsent(DataConsent consent) => consent == DataConsent.Accepted;
        /// <returns>
        ///   The enumerated value encoded by the provided attribute value.
        /// </returns>
        private static DataConsent DecodeDataConsent([CanBeNull] string value)
        {
            // A stored number n maps back to enum value n + 1, so "0" gives 1. Numbers outside the
            // enum's range are cast without any check.
            if (!int.TryParse(value, out int number)) return DataConsent.Unknown;
            return (DataConsent)(number + 1);
        }
        /// <returns>
        ///   The enumerated value encoded by the provided attribute value.
        /// </returns>
        private static TermsOfUse DecodeTermsOfUseConsent([CanBeNull] string value)
        {
            // This uses the same n + 1 decoding as DecodeDataConsent, with Unknown when the value
            // is missing or unparsable.
            if (!int.TryParse(value, out int number)) return TermsOfUse.Unknown;
            return (TermsOfUse)(number + 1);
        }
    }
}
