/*
 * Zenject calls Initialize, where the factory creates the presenter for this view. Awake turns the
 * three button clicks into the NavigatingBack, NavigatingForward and Quitting events. The
 * presenter drives the view back through the setters, which control each button's interactable
 * state and its visibility separately. Destroying the GameObject disposes the presenter.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// The sub-step's instructions and question with the buttons to go back, forward, and to quit when done.
    /// </summary>
    public sealed class WorkflowSubStepNavigationView : MonoBehaviour, IDisposable, IWorkflowSubStepNavigationView
    {
        private WorkflowSubStepNavigationPresenter _presenter;

        [SerializeField]
        [Required]
        private Button _backButton;

        [SerializeField]
        [Required]
        private Button _forwardButton;

        [SerializeField]
        [Required]
        private Button _quitButton;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The label used to display the instructions of the current sub-step.")]
        private ImmediateLocalizedText _instructions;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The label used to display the question of the current sub-step in an assessment.")]
        private ImmediateLocalizedText _question;

        public event Action Quitting;

        public event Action NavigatingBack;

        public event Action NavigatingForward;

        /// <summary>
        /// Injected by Zenject; the factory hands this view to the presenter it creates, linking
        /// the two.
        /// </summary>
        [Inject]
        public void Initialize([NotNull] WorkflowSubStepNavigationPresenterFactory factory)
        {
            _presenter = factory.Create(this);
        }

        /// <summary>
        /// Select gives the button the EventSystem selection so it shows as selected; it does not
        /// click it.
        /// </summary>
        public void HighlightForwardButton()
        {
            _forwardButton.Select();
        }

        public void HighlightQuitButton()
        {
            _quitButton.Select();
        }

        /// <summary>
        /// Greys the button out but keeps it shown, whereas DisableBackButton hides it entirely.
        /// </summary>
        public void SetBackNavigationAvailable(bool available)
        {
            _backButton.interactable = available;
        }

        public void SetForwardNavigationAvailable(bool available)
        {
            _forwardButton.interactable = available;
        }

        public void SetStepInstructions(IImmediateTranslations instructions)
        {
            _instructions.ResetTranslations(instructions);
        }

        /// <summary>
        /// A null question hides the label and leaves its old text untouched; a non-null one shows
        /// the label and replaces the text.
        /// </summary>
        public void SetStepQuestion(IImmediateTranslations question)
        {
            _question.gameObject.SetActive(question != null);
            if (question != null)
            {
                _question.ResetTranslations(question);
            }
        }

        public void DisableBackButton()
        {
            _backButton.gameObject.SetActive(false);
        }

        public void EnableBackButton()
        {
            _backButton.gameObject.SetActive(true);
        }

        /// <summary>
        /// True shows the quit button and false hides it; its interactable state is left as it is.
        /// </summary>
        public void SetDoneButton(bool value)
        {
            _quitButton.gameObject.SetActive(value);
        }

        public void SetNextButton(bool value)
        {
            _forwardButton.gameObject.SetActive(value);
        }

        /// <summary>
        /// Reached from OnDestroy as well as from direct calls.
        /// </summary>
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <summary>
        /// The listeners read the events at click time, so handlers added after Awake are still
        /// called, and a click with no subscriber does nothing.
        /// </summary>
        private void Awake()
        {
            _backButton.onClick.AddListener(() => NavigatingBack?.Invoke());
            _forwardButton.onClick.AddListener(() => NavigatingForward?.Invoke());
            _quitButton.onClick.AddListener(() => Quitting?.Invoke());
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
