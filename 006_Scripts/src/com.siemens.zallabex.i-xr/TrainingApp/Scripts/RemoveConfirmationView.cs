/*
 * Dialog side of removal confirmation: turns the confirm and cancel clicks into events, shows the
 * item's name as translations, and disposes its presenter when destroyed.
 */
using System;
using Zallabex.Common.Localization;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents the view asking to confirm the removal of installed content.
    /// </summary>
    public sealed class RemoveConfirmationView : ViewBase, IRemoveConfirmationView
    {
        /// <summary>
        /// Held so OnDestroy can dispose it; the null-conditional there covers a view destroyed
        /// before injection ran.
        /// </summary>
        [Inject] private RemoveConfirmationPresenter _presenter;

        [ChildGameObjectsOnly, SerializeField, Tooltip("The button to cancel the removal."), Required]
        private Button _cancelButton;

        [ChildGameObjectsOnly, SerializeField, Tooltip("The button to confirm the removal."), Required]
        private Button _confirmButton;

        [ChildGameObjectsOnly, SerializeField, Tooltip("The label naming the content to be removed."), Required]
        private ImmediateLocalizedTextBase _itemDescription;

        /// <inheritdoc />
        public event Action Cancel;

        /// <inheritdoc />
        public event Action Confirm;

        /// <inheritdoc />
        public void SetItemDescription(IImmediateTranslations text) => _itemDescription.ResetTranslations(text);

        /// <inheritdoc />
        protected override void OnAwake()
        {
            // Listeners are added once here; with no subscriber, a click raises nothing.
            _confirmButton.onClick.AddListener(() => Confirm?.Invoke());
            _cancelButton.onClick.AddListener(() => Cancel?.Invoke());
        }

        /// <summary>
        /// Disposing detaches the presenter from the request service, and this runs before the base
        /// teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            _presenter?.Dispose();
            base.OnDestroy();
        }
    }
}
