/*
 * Wraps a Toggle so that switching it on runs an action supplied when the item is set up;
 * switching it off does nothing. Awake hooks the toggle listener once. Initialize then sets the
 * caption, action and toggle group and shows the object, and it can run again to reuse the item.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// An item of a list (submenu, secondary navigation) that runs its action when the user selects it.
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public sealed class SelectableItemView : MonoBehaviour, ISelectableItem
    {
        [Required, ChildGameObjectsOnly, SerializeField, Tooltip("The label showing the caption.")]
        private ImmediateLocalizedTextBase _caption;

        [CanBeNull]
        private Action _action;

        public void Select() => GetComponent<Toggle>().isOn = true;

        internal void Initialize([NotNull] IImmediateTranslations caption, [NotNull] Action action, [CanBeNull] ToggleGroup group)
        {
            _caption.ResetTranslations(caption);
            _action = action;
            var toggle = GetComponent<Toggle>();
            // Clearing the state without notification avoids firing the previous action.
            toggle.SetIsOnWithoutNotify(false);
            toggle.group = group;
            gameObject.SetActive(true);
        }

        private void Awake()
        {
            GetComponent<Toggle>().onValueChanged.AddListener(isOn =>
            {
                if (isOn)
                {
                    _action?.Invoke();
                }
            });
        }
    }
}
