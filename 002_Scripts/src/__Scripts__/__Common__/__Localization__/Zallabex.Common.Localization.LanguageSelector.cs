/*
 * Holds a Translations asset and a chosen language key; SelectLanguage passes that key to the
 * asset, and SetKey can replace the key beforehand. With no asset assigned, selecting does
 * nothing.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    public sealed class LanguageSelector : MonoBehaviour
    {
        [Required]
        [SerializeField]
        [Tooltip("Reference to the translations asset.")]
        private Translations _translations;

        [Required]
        [SerializeField]
        [ValueDropdown(nameof(EnumerateLanguageKeys))]
        private string _language;

        //========================================================================

        public void SelectLanguage()
        {
            if (_translations != null)
                _translations.SelectLanguage(_language);
        }

        public void SetKey(string key)
        {
            _language = key;
        }

        //------------------------------------------------------------------------

        [NotNull]
        private IEnumerable<string> EnumerateLanguageKeys()
        {
            // Feeds the inspector dropdown; without an asset the list is empty.
            return _translations == null ? new string[0] : _translations.EnumerateLanguageKeys();
        }

        private void Awake()
        {
        }

        private void Reset()
        {
            // Takes the single Translations asset found, or null, when the component is added or
            // reset.
            _translations = AssetTools.GetSingleAsset<Translations>();
        }
    }
}
