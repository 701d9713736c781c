/*
 * Fills a menu item container with the translated texts whose keys contain the chosen topic.
 * OnRewire collects the texts into _items, and OnRevalidate pushes them into the container. A
 * language change does both, in that order. The topic dropdown offers the part of each key before
 * its first slash.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.Components
{
    public class TranslatedMenuItemGenerator : InvalidableBase
    {
        [SerializeField]                        private MenuItemContainer _container  = null;
        [SerializeField]                        private Translations      _translations       = null;
        [Required]                              [SerializeField, ValueDropdown(nameof(EnumerateTopics))]
                                                private string            _topic              = null;

        /// <summary>
        /// Starts empty, so a revalidation before any rewire passes an empty list to the container.
        /// </summary>
        private string[] _items = new string[0];

        protected override void OnRevalidate()
        {
            Generate();
        }

        protected override void OnRewire()
        {
            SetItems();
        }

        private void Generate()
        {
            _container.SetItems(_items);
        }

        private void SetItems()
        {
            var keys = _translations
                .GetKeys()
                .Where(x => x.Name.Contains(_topic))
                .Select(x => x)
                .ToArray();

            _items = keys
                .Select(x => _translations.GetText(x))
                .ToArray();
        }

        #region UnityMessages

        void Awake()
        {
            _translations.CurrentLanguageChanged += LanguageChanged;
        }

        void OnDestroy()
        {
            _translations.CurrentLanguageChanged -= LanguageChanged;
        }

        #endregion

        #region EventHandling

        private void LanguageChanged()
        {
            SetItems();
            Generate();
        }

        #endregion

        [NotNull] private IEnumerable<string> EnumerateTopics()
        {
            // A key without a slash yields its whole name. Keys sharing a first part appear once
            // per key.
            return _translations.GetKeys().Select(x => x.Name.Split('/')[0]);
        }
    }
}
