/*
 * Asset holding one language's texts: a key, a display name and a serialized list of translations,
 * each tied to a translation key. RebuildDictionary copies the list into a key-to-text dictionary
 * used by GetText, keeping the first text of duplicated keys and raising TranslationChanged for
 * entries whose text changed since the last rebuild. Valid keys come from an optional provider set
 * through SetKeyProvider; the asset forwards its KeyChanged events, feeds the inspector dropdowns
 * and missing-entry warning from it, and can append entries for missing keys.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    [CreateAssetMenu(menuName = "TrainingApp/Localization/Language")]
    public sealed class Language : ScriptableObject, ILanguage, IUniqueTranslationKeyProvider, ITranslationKeyProvider
    {
        [Required]
        [SerializeField]
        private string _key;

        [Required]
        [SerializeField]
        private string _name;

        /// <summary>
        /// Not serialized, so it stays empty after loading until Awake, OnValidate or
        /// SetKeyProvider rebuilds it.
        /// </summary>
        private readonly IDictionary<TranslationKey, string> _translationDictionary =
            new Dictionary<TranslationKey, string>();

        //------------------------------------------------------------------------

        [CanBeNull]
        private ITranslationKeyProvider _keyProvider;

        [DetailedInfoBox(
            "Some translation entries are missing.",
            "$" + nameof(MissingTranslationsDetails),
            InfoMessageType.Warning,
            visibleIf: nameof(HasMissingTranslations))]
        [Required]
        [SerializeField]
        private Translation[] _translations = new Translation[0];

        //========================================================================

        public IEnumerable<ITranslation> Entries => _translations;

        /// <summary>
        /// Exposed upper-cased even if the stored value is not; OnValidate also stores it
        /// upper-cased.
        /// </summary>
        public string Key => _key.ToUpperInvariant();

        public string Name => _name;

        //========================================================================

        public bool ContainsKey(TranslationKey key) => _translations.Any(translation => translation.Key == key);

        public IEnumerable<TranslationKey> GetKeys()
        {
            return _keyProvider?.GetKeys() ?? new TranslationKey[0];
        }

        public bool TryGetKeyName(TranslationKey key, out string keyName)
        {
            if (_keyProvider != null)
                return _keyProvider.TryGetKeyName(key, out keyName);

            keyName = null;
            return false;
        }

        //------------------------------------------------------------------------

        public string GetText(TranslationKey key)
        {
            return _translationDictionary.TryGetValue(key, out var text) ? text : null;
        }

        public bool IsDuplicate(ITranslation translation)
        {
            // True when another entry in the list has the same key; the entry itself is excluded
            // by reference.
            return _translations.Where(t => t.Key.Equals(translation.Key)).Any(t => t != translation);
        }

        public override string ToString()
        {
            return $"{name} - {_name} ({_key})";
        }

        //------------------------------------------------------------------------

        internal void SetKeyProvider([CanBeNull] ITranslationKeyProvider keyProvider)
        {
            // The old provider is unhooked first, so a provider swap leaves one forwarding
            // handler.
            if (_keyProvider != null)
                _keyProvider.KeyChanged -= TrackParentKeys;

            _keyProvider = keyProvider;

            if (_keyProvider != null)
                _keyProvider.KeyChanged += TrackParentKeys;

            // The rebuild also points every entry back at this asset as its key provider.
            RebuildDictionary();
        }

        //------------------------------------------------------------------------

        private void Awake()
        {
            RebuildDictionary();
        }

        [NotNull]
        private IEnumerable<string> EnumerateMissingTranslations()
        {
            return _keyProvider?.GetKeys().Where(k => !_translationDictionary.ContainsKey(k)).Select(k => k.Name) ??
                   new string[0];
        }

        [Button]
        [ShowIf(nameof(HasMissingTranslations))]
        private void GenerateMissingTranslations()
        {
            if (_keyProvider == null)
                return;

            // Works on a list copy and writes the array back at the end, because an array cannot
            // grow.
            var translations = _translations.ToList();

            foreach (var key in _keyProvider.GetKeys())
            {
                // Keys already in the dictionary are skipped, so pressing the button again adds
                // nothing.
                if (_translationDictionary.TryGetValue(key, out var text))
                    continue;

                var translation = new Translation { Key = key };
                translation.SetKeyProvider(this);
                translations.Add(translation);
                // Recording the key at once keeps the dictionary in step with the new entries; the
                // stored text is null until one is typed.
                _translationDictionary.Add(key, translation.Text);
            }

            _translations = translations.ToArray();
        }

        private bool HasMissingTranslations()
        {
            return EnumerateMissingTranslations().Any();
        }

        [NotNull]
        private string MissingTranslationsDetails()
        {
            return "Some translation entries are missing:\n\n" + string.Join("\n", EnumerateMissingTranslations());
        }

        private void RebuildDictionary()
        {
            // Cleared first so removed entries and old texts do not survive the rebuild.
            _translationDictionary.Clear();

            foreach (var translation in _translations)
            {
                var key = translation.Key;

                // Each entry is bound to this asset before its text is checked, so its dropdown
                // and duplicate check have a provider.
                translation.SetKeyProvider(this);

                // UpdateValue compares against the text seen at the previous rebuild; since the
                // remembered value starts null, the first rebuild reports every entry that has
                // text.
                if (translation.UpdateValue())
                    TranslationChanged?.Invoke(key);

                // Example: two entries keyed Title give GetText the first entry's text and log one
                // warning for the second.
                if (!_translationDictionary.ContainsKey(key))
                    _translationDictionary.Add(key, translation.Text);
                else
                    Debug.LogWarning($"Detected duplicate key '{key}'.", this);
            }
        }

        private void OnValidate()
        {
            _key = _key?.ToUpperInvariant();
            RebuildDictionary();
        }

        public event System.Action<TranslationKey> KeyChanged;

        public event System.Action<TranslationKey> TranslationChanged;

        /// <summary>
        /// Re-raises the provider's key change so entries listening to this asset can follow it.
        /// </summary>
        private void TrackParentKeys(TranslationKey key)
        {
            KeyChanged?.Invoke(key);
        }

        //========================================================================

        [System.Serializable]
        private sealed class Translation : ITranslation
        {
            [InfoBox("Valid key is required", InfoMessageType.Error, nameof(HasInvalidKey))]
            [InfoBox("Key is already used", InfoMessageType.Error, nameof(IsDuplicateKey))]
            [PropertyOrder(-1)]
            [ShowInInspector]
            [ValueDropdown(nameof(EnumerateKeys))]
            public TranslationKey Key
            {
                // A null definition reads as the default key.
                get => _key?.GetKey() ?? default;
                set => _key.SetupFrom(value);
            }

            [HideInInspector]
            [Required]
            [SerializeField]
            private TranslationKeyDefinition _key = new TranslationKeyDefinition();

            [Multiline]
            [Required]
            [SerializeField]
            private string _value;

            private string _currentValue;
            private IUniqueTranslationKeyProvider _keys;

            public string Text => _value;

            //========================================================================

            internal void SetKeyProvider([NotNull] IUniqueTranslationKeyProvider keyProvider)
            {
                if (_keys != null)
                    _keys.KeyChanged -= TrackKeys;

                _keys = keyProvider;
                // The old subscription is removed first, so repeated rebuilds leave one handler
                // per entry.
                _keys.KeyChanged += TrackKeys;

                _key?.UpdateFrom(_keys);
            }

            internal bool UpdateValue()
            {
                if (string.Equals(_currentValue, _value))
                    return false;

                _currentValue = _value;
                return true;
            }

            //------------------------------------------------------------------------

            [NotNull]
            private IEnumerable<TranslationKey> EnumerateKeys()
            {
                return _keys.GetKeys();
            }

            private bool HasInvalidKey()
            {
                return !EnumerateKeys().Contains(Key);
            }

            private bool IsDuplicateKey()
            {
                return _keys.IsDuplicate(this);
            }

            private void TrackKeys(TranslationKey key)
            {
                // Only an entry whose key equals the changed key rewrites its stored name.
                if (key.Equals(Key))
                    _key.SetupFrom(key);
            }
        }
    }
}
