/*
 * Creates item views from an injected template under a container and ties all of them to this
 * object's ToggleGroup, so selecting one item deselects the others.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A submenu of the user menu holding one selectable item per entry; one item is selected at a time.
    /// </summary>
    [RequireComponent(typeof(ToggleGroup))]
    public sealed class SimpleSubMenu : MonoBehaviour
    {
        [Inject]
        private SelectableItemView _template;

        [Required, ChildGameObjectsOnly, SerializeField, Tooltip("The container of the items.")]
        private Transform _container;

        [NotNull]
        public ISelectableItem AddItem([NotNull] IImmediateTranslations caption, [NotNull] Action whenSelected)
        {
            var item = Instantiate(_template, _container);
            item.Initialize(caption, whenSelected, GetComponent<ToggleGroup>());
            return item;
        }

        public void Clear()
        {
            foreach (Transform child in _container)
            {
                // Destroy takes effect at the end of the frame, so the children stay in place
                // while the loop walks over them.
                Destroy(child.gameObject);
            }
        }
    }
}
