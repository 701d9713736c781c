/*
 * Lists menu entries by cloning a hidden template label under this object, one clone for each
 * string.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    /// <summary> Shows a list of menu items, one copy of the (hidden) template label each. </summary>
    public sealed class MenuItemContainer : MonoBehaviour
    {
        [SerializeField, Tooltip("The template label for a single menu item.")]
        private Text _template = null;

        private readonly List<Text> _items = new List<Text>();

        public void SetItems([NotNull, ItemNotNull] string[] items)
        {
            // Destroys and forgets the previous clones first, so each call replaces the list; an
            // empty array leaves it empty.
            foreach (var item in _items) Destroy(item.gameObject);
            _items.Clear();
            foreach (var text in items)
            {
                var item = Instantiate(_template, transform);
                item.text = text;
                // Clones copy the template's inactive state, so each one must be shown.
                item.gameObject.SetActive(true);
                _items.Add(item);
            }
        }

        private void Awake()
        {
            _template.gameObject.SetActive(false);
        }
    }
}
