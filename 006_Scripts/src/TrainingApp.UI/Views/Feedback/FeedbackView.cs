/*
 * Unity view for the feedback dialog that maps presenter calls onto child controls: a switch
 * control for ratings, a dropdown for explanations, a text field for custom text, and send and
 * cancel buttons. Clicks on the two buttons are raised as the Send and Cancel events. Disabling
 * explanations locks the dropdown and disabling send clears the button's interactable flag, with
 * items left in place. A null or empty dropdown value hides and empties the custom field. The
 * injected presenter is disposed when the view is destroyed.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.ALRAREL.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Feedback
{
    public sealed class FeedbackView : ViewBase, IFeedbackView
    {
        /// <summary>
        /// Injected by Zenject. The view uses it only to dispose it.
        /// </summary>
        [Inject]
        [CanBeNull]
        private FeedbackPresenter _presenter;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The switch control used to display and select the ratings.")]
        [CanBeNull] private SwitchControl _ratings = null;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The dropdown control used to select a suggested explanation for the selected rating.")]
        [CanBeNull] private DropdownControl _explanations = null;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The text input field used to enter a custom explanation.")]
        [CanBeNull] private TextInputField _customExplanation = null;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The button to send the feedback.")]
        [CanBeNull] private Button _sendButton = null;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("The button to cancel the submission of feedback.")]
        [CanBeNull] private Button _cancelButton = null;

        /// <inheritdoc/>
        public event Action Cancel;

        /// <inheritdoc/>
        public event Action Send;

        /// <inheritdoc/>
        public string CustomExplanation
        {
            // Read by the presenter at send time. After HideCustomExplanation the value is null.
            get => _customExplanation.Value;
            set => _customExplanation.Value = value;
        }

        /// <inheritdoc/>
        public void AddRating(IImmediateTranslations caption, Action onSelected)
        {
            _ratings.AddItem(caption, onSelected);
        }

        /// <inheritdoc/>
        public void AddExplanation(IImmediateTranslations explanation, Action onSelected)
        {
            _explanations.AddItem(explanation, onSelected);
        }

        /// <inheritdoc/>
        public void ClearRatings()
        {
            _ratings.ClearItems();
        }

        /// <inheritdoc/>
        public void DisableExplanations()
        {
            // Locking is the only disabling done here, and the listed items stay in place.
            _explanations.Locked = true;
        }

        /// <inheritdoc/>
        public void ClearExplanations()
        {
            _explanations.ClearItems();
        }

        /// <inheritdoc/>
        public void DisableSendButton()
        {
            _sendButton.interactable = false;
        }

        /// <inheritdoc/>
        public void EnableExplanations()
        {
            _explanations.Locked = false;
        }

        /// <inheritdoc/>
        public void EnableSendButton()
        {
            _sendButton.interactable = true;
        }

        /// <inheritdoc/>
        public void HideCustomExplanation()
        {
            SetVisible(_customExplanation, false);
            // Clears the typed text as well as hiding the field, so text entered before hiding is
            // not submitted later.
            _customExplanation.Value = null;
        }

        /// <inheritdoc/>
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <inheritdoc/>
        protected override void OnAwake()
        {
            // Listeners are added in OnAwake, so the buttons raise nothing before the view has
            // awoken.
            _sendButton.onClick.AddListener(HandleCommitPressed);
            _cancelButton.onClick.AddListener(HandleCancelPressed);
            _explanations.ValueChanged += HandleExplanationChange;
        }

        /// <inheritdoc/>
        protected override void OnDestroy()
        {
            // Disposing the presenter here ends its ratings subscription before the base class
            // tears the view down.
            Dispose();
            base.OnDestroy();
        }

        /// <inheritdoc/>
        public void ResetSelection()
        {
            // Clears only the rating switch's selection.
            _ratings.ClearSelection();
        }

        /// <inheritdoc/>
        public void ShowCustomExplanation()
        {
            SetVisible(_customExplanation, true);
        }

        private static void SetVisible([NotNull] Component target, bool visible)
        {
            // The Component overload forwards to its GameObject, so hiding a control deactivates
            // its whole object.
            SetVisible(target.gameObject, visible);
        }

        private static void SetVisible([NotNull] GameObject target, bool visible)
        {
            target.SetActive(visible);
        }

        private void HandleCancelPressed()
        {
            // Raising the event does nothing when no handler is attached.
            Cancel?.Invoke();
        }

        private void HandleCommitPressed()
        {
            Send?.Invoke();
        }

        private void HandleExplanationChange([CanBeNull] string explanation)
        {
            // Only a null or empty value hides the field. For other values, visibility is left to
            // the presenter's selection callbacks.
            if (string.IsNullOrEmpty(explanation))
            {
                HideCustomExplanation();
            }
        }
    }
}
