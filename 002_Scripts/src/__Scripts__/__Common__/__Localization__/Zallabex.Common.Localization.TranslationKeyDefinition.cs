/*
 * Serializable holder for a translation key's name: GetKey builds a key from it, SetupFrom
 * overwrites it, and Update reports whether it changed since the last call.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    [Serializable]
    public sealed class TranslationKeyDefinition
    {
        [Required]
        [SerializeField]
        private string _name;

        private string _currentName;

        //========================================================================

        internal TranslationKey GetKey()
        {
            return new TranslationKey(_name);
        }

        internal void SetupFrom(TranslationKey key)
        {
            _name = key.Name;
        }

        internal bool Update()
        {
            // The remembered name starts null, so the first call with a non-null name returns
            // true.
            if (string.Equals(_currentName, _name))
                return false;

            _currentName = _name;
            return true;
        }

        internal void UpdateFrom([NotNull] ITranslationKeyProvider keys)
        {
        }
    }
}
