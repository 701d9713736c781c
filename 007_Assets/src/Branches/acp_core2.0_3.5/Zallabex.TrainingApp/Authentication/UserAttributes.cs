using Amazon.CognitoIdentityProvider.Model;
using Amazon.Extensions.CognitoAuthentication;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;

namespace Zallabex.TrainingApp.Authentication
{
    /// <summary>
    /// Represents the attributes of a user.
    /// </summary>
    /// <remarks>
    /// A new attribute can be created with the <see cref="this[string]"/> indexer
    /// by assigning a new value. Similarly, a attribute value can be changed
    /// via the <see cref="this[string]"/> indexer. Verify the attributes by
    /// checking <see cref="Contains(string)"/>. Call <see cref="Submit()"/>
    /// to update all attributes.
    /// </remarks>
    public sealed class UserAttributes
    {
        private readonly Dictionary<string, string> _newAttributes = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _existingAttributes;
        [NotNull]
        private readonly CognitoUser _user;

        internal UserAttributes([NotNull] CognitoUser user, [NotNull] IEnumerable<AttributeType> attributes)
        {
            if (attributes == null) throw new ArgumentNullException(nameof(attributes));

            _user = user ?? throw new ArgumentNullException(nameof(user));
            // ToDictionary throws if two attributes share a name.
            _existingAttributes = attributes.ToDictionary(a => a.Name, a => a.Value);
        }

        /// <summary>
        /// Gets or sets the attribute <paramref name="key"/>.
        /// </summary>
        [CanBeNull]
        public string this[[NotNull] string key]
        {
            get
            {
                // Pending values win over loaded ones, so a read after a set returns the new value
                // even before Submit.
                if (!_newAttributes.TryGetValue(key, out var newValue))
                {
                    return _existingAttributes.TryGetValue(key, out var existingValue)
                        ? existingValue
                        : null;
                }
                return newValue;
            }
            // A null assignment is kept as pending, so the getter returns null even if an existing
            // value is present, while Contains stays true.
            set { _newAttributes[key] = value; }
        }

        /// <summary>
        /// Whether an attribute with this key exists.
        /// </summary>
        /// <param name="key"><see cref="CognitoAttribute"/></param>
        public bool Contains([NotNull] string key) => _newAttributes.ContainsKey(key) || _existingAttributes.ContainsKey(key);

        /// <summary>
        /// Submit new or changed attributes.
        /// </summary>
        [NotNull]
        public IObservable<Unit> Submit()
        {
            // With nothing pending, completes without calling Cognito.
            if (!_newAttributes.Any())
            {
                return Observable.Empty<Unit>();
            }
            // The update starts when Submit is called, not on subscription. Pending values are not
            // cleared afterwards, so a later Submit sends them again.
            return _user.UpdateAttributesAsync(_newAttributes).ToObservable();
        }
    }
}
