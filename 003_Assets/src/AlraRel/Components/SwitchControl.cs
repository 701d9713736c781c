/*
 * Builds a group of mutually exclusive switch items from a template and controls whether the group
 * may go back to having nothing selected. The items are children of the container and share this
 * object's ToggleGroup. Each item's Selected event runs the caller's action and then
 * HandleItemSelection. With keep-selection on, the first selection turns allowSwitchOff off so one
 * item stays on; ClearItems, ClearSelection and UnlockSelection turn it back on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(ToggleGroup))]
    public sealed class SwitchControl : MonoBehaviour
    {
        [SerializeField,
         Tooltip("The template prefab for a single switch item.")]      private SwitchItem     _template        = null;
        [SerializeField,
         Tooltip("The container transform for the switch items.")]      private Transform      _container       = null;
        [SerializeField,
         Tooltip("Always keep an item selected as soon as the user has selected anything.")]
                                                                        private bool           _keepSelection   = true;

        /// <summary>
        /// Scans the container's direct children each time it is enumerated and skips children
        /// without a SwitchItem.
        /// </summary>
        [ItemNotNull, NotNull]
        public IEnumerable<SwitchItem> Items =>
            _container
                .OfType<Transform>()
                .Select(t => t.GetComponent<SwitchItem>())
                .Where(i => i != null);

        [NotNull]
        public ISelectableItem AddItem([NotNull] IImmediateTranslations caption, [NotNull] Action onSelected)
        {
            if (caption == null) throw new ArgumentNullException(nameof(caption));
            if (onSelected == null) throw new ArgumentNullException(nameof(onSelected));

            var item = Instantiate(_template, _container);
            item.AssignGroup(GetComponent<ToggleGroup>());
            item.SetCaption(caption);
            // Subscribes the caller's handler before the group handler, so onSelected runs first.
            item.Selected += onSelected;
            item.Selected += HandleItemSelection;
            return item;
        }

        public void ClearItems()
        {
            // Takes a snapshot of the children first. Destroy only takes effect at the end of the
            // frame, so Items can still yield these children until then.
            var objects = _container.OfType<Transform>().Select(t => t.gameObject).ToArray();
            foreach (var o in objects)
            {
                Destroy(o);
            }

            GetComponent<ToggleGroup>().allowSwitchOff = true;
        }

        public void ClearSelection()
        {
            var group = GetComponent<ToggleGroup>();
            group.allowSwitchOff = true;
            group.SetAllTogglesOff();
        }

        public void LockSelection()
        {
            // Returns early when selection is already kept, leaving allowSwitchOff as it is.
            if (_keepSelection) return;
            _keepSelection = true;

            var group = GetComponent<ToggleGroup>();
            // Blocks switching off only if an item is already on; otherwise HandleItemSelection
            // does so on the next selection.
            if (group.AnyTogglesOn())
            {
                group.allowSwitchOff = false;
            }
        }

        public void UnlockSelection()
        {
            _keepSelection = false;
            GetComponent<ToggleGroup>().allowSwitchOff = true;
        }

        #region UnityMessages  

        private void Awake()
        {
            // Wires the group handler to items already placed under the container; AddItem wires
            // items created later.
            foreach (var item in Items)
            {
                item.Selected += HandleItemSelection;
            }
        }

        #endregion

        private void HandleItemSelection()
        {
            if (_keepSelection)
            {
                GetComponent<ToggleGroup>().allowSwitchOff = false;
            }
        }
    }
}
