/*
 * Keeps a fixed set of user strings in Unity PlayerPrefs, one key per property. Reads go straight
 * to PlayerPrefs, while each write is pushed through a per-key SynchronizedSetting that forwards
 * it to the main thread before storing it, so a getter called right after a setter can still
 * return the earlier value. Writing null or an empty string removes the key, after which the
 * getter returns an empty string. After Dispose, setting a value no longer stores it.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;
using Zallabex.TrainingApp.Domain;
using UniRx;


namespace Zallabex.TrainingApp
{
    /// <summary>
    /// A read and write access point for the resources (in PlayerPrefs) of the applications.
    /// </summary>
    internal sealed class PersistentUserStorage : IDisposable, IPersistentUserStorage
    {
        /// <inheritdoc cref="IPersistentUserStorage.FullName"/>
        public string FullName
        {
            // Reads PlayerPrefs directly rather than the pending setting, so a missing key yields
            // an empty string; every property below follows this same read/write split.
            get => PlayerPrefs.GetString(FullNameKey);
            set => _fullName.Set(value);
        }


        /// <inheritdoc cref="IPersistentUserStorage.Organization"/>
        public string Organization
        {
            get => PlayerPrefs.GetString(OrganizationKey);
            set => _organization.Set(value);
        }


        /// <inheritdoc cref="IPersistentUserStorage.RefreshToken"/>
        public string RefreshToken
        {
            get => PlayerPrefs.GetString(RefreshTokenKey);
            set => _refreshToken.Set(value);
        }


        /// <inheritdoc cref="IPersistentUserStorage.UserID"/>
        public string UserID
        {
            get => PlayerPrefs.GetString(UserIDKey);
            set => _userID.Set(value);
        }


        /// <inheritdoc cref="IPersistentUserStorage.Username"/>
        public string Username
        {
            get => PlayerPrefs.GetString(UsernameKey);
            set => _username.Set(value);
        }
        
        /// <inheritdoc cref="IPersistentUserStorage.AreSitesAvailable"/>
        public string AreSitesAvailable
        {
            get => PlayerPrefs.GetString(AreSitesAvailableKey);
            set => _areSitesAvailable.Set(value);
        }
        
        
        /// <inheritdoc cref="IPersistentUserStorage.IsTechnicianTrainingAvailable"/>
        public string IsTechnicianTrainingAvailable
        {
            get => PlayerPrefs.GetString(IsTechnicianTrainingAvailableKey);
            set => _isTechnicianTrainingAvailable.Set(value);
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            // Ends each setting's subscription; values set after this go into subjects nobody
            // observes and never reach PlayerPrefs.
            _fullName.Dispose();
            _organization.Dispose();
            _refreshToken.Dispose();
            _userID.Dispose();
            _username.Dispose();
            _areSitesAvailable.Dispose();
            _isTechnicianTrainingAvailable.Dispose();
        }


        /// <summary>
        /// These strings are the stored keys themselves: the nameof ones equal the property names,
        /// so renaming such a property, or editing any literal, points reads at a different key and
        /// leaves earlier saved values unreachable.
        /// </summary>
        private const string FullNameKey = "Full Name";

        private const string OrganizationKey = nameof(Organization);

        private const string AreSitesAvailableKey = nameof(AreSitesAvailable);
        
        private const string IsTechnicianTrainingAvailableKey = nameof(IsTechnicianTrainingAvailable);

        private const string RefreshTokenKey = "Refresh Token";

        private const string UserIDKey = "User ID";

        private const string UsernameKey = nameof(Username);


        /// <summary>
        /// Each setting is built with the same key constant its property's getter reads, so the
        /// write and read sides of one property must share that constant.
        /// </summary>
        private readonly SynchronizedSetting _fullName = new SynchronizedSetting(FullNameKey);

        private readonly SynchronizedSetting _organization = new SynchronizedSetting(OrganizationKey);

        private readonly SynchronizedSetting _areSitesAvailable = new SynchronizedSetting(AreSitesAvailableKey);
        
        private readonly SynchronizedSetting _isTechnicianTrainingAvailable =
            new SynchronizedSetting(IsTechnicianTrainingAvailableKey);

        private readonly SynchronizedSetting _refreshToken = new SynchronizedSetting(RefreshTokenKey);

        private readonly SynchronizedSetting _userID = new SynchronizedSetting(UserIDKey);

        private readonly SynchronizedSetting _username = new SynchronizedSetting(UsernameKey);


        /// <summary>
        /// Represents a setting that is synchronized with its value in <see cref="PlayerPrefs"/>.
        /// </summary>
        private sealed class SynchronizedSetting : IDisposable
        {
            internal SynchronizedSetting([NotNull] string key)
            {
                _key = key;
                // Subscribes once per setting; ObserveOnMainThread makes StoreValue run on Unity's
                // main thread, where PlayerPrefs calls belong, even if Set is called from another
                // thread.
                _subscription = _subject.ObserveOnMainThread().Subscribe(StoreValue);
            }


            public void Dispose()
            {
                _subscription.Dispose();
            }


            internal void Set([CanBeNull] string value)
            {
                // Null is turned into an empty string so StoreValue sees a single "no value" form,
                // which it handles by deleting the key.
                _subject.OnNext(value ?? string.Empty);
            }


            /// <remarks>
            /// PlayerPrefs writes data to disk on these occasions:
            /// * when it is applying an update (which it does automatically every 10 seconds)
            /// * the game closes
            /// * <see cref="PlayerPrefs.Save"/> is called
            /// </remarks>
            private void StoreValue([CanBeNull] string value)
            {
                // Example: Set(null) or Set("") deletes the key and the getter then returns an
                // empty string; Set("abc") stores "abc" under the key.
                if (string.IsNullOrEmpty(value))
                    PlayerPrefs.DeleteKey(_key);
                else
                    PlayerPrefs.SetString(_key, value);
            }


            [NotNull]
            private readonly string _key;

            [NotNull]
            private readonly ISubject<string> _subject = new Subject<string>();

            [NotNull]
            private readonly IDisposable _subscription;
        }
    }
}
