/*
 * Raises one event per bar button and lets callers mark the current section, show or hide the
 * technician training entry, and swap the logged-in items for the back-to-login button.
 * Highlighting disables the chosen section button and enables the other four. Apart from callers,
 * a session change to NotAuthenticated hides the logged-in items.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zallabex.TrainingApp.Domain;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The application's navigation bar: home, the sections, the user menu, and the way back to the login.
    /// The current section's button is highlighted by being the one not selectable. A log out takes the logged-in
    /// items away.
    /// </summary>
    internal sealed class NavigationBarView : MonoBehaviour, INavigationBarView
    {
        /// <summary>
        /// Not read in this class; injecting it makes the container build the presenter, whose
        /// constructor subscribes the user menu toggle to MenuTriggered.
        /// </summary>
        [Inject]
        private NavigationBarPresenter _presenter;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _homeButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _productsButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _workflowsButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _sitePlannerButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _technicianTrainingButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _menuButton;

        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The button leading back to the login from the sample sites.")]
        private Button _loginBackButton;

        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The part of the bar shown while logged in.")]
        private GameObject _loggedInItems;

        public event Action HomeSelected;
        public event Action MenuTriggered;
        public event Action ProductsSelected;
        public event Action WorkflowsSelected;
        public event Action SitePlannerSelected;
        public event Action TechnicianTrainingSelected;
        public event Action LoginBack;

        public void HighlightHome() => Highlight(_homeButton);

        public void HighlightProducts() => Highlight(_productsButton);

        public void HighlightWorkflows() => Highlight(_workflowsButton);

        public void HighlightSitePlanner() => Highlight(_sitePlannerButton);

        public void HighlightTechnicianTraining() => Highlight(_technicianTrainingButton);

        /// <summary>
        /// Hiding this button does not take it out of highlighting; Highlight still sets its
        /// interactable flag.
        /// </summary>
        public void SetTechnicianTrainingVisibility(bool isActive) => _technicianTrainingButton.gameObject.SetActive(isActive);

        /// <summary>
        /// The logged-in items and the back-to-login button are kept opposite: true shows the items
        /// and hides the button, false does the reverse.
        /// </summary>
        public void SetLoggedInVisibility(bool isActive)
        {
            _loggedInItems.SetActive(isActive);
            _loginBackButton.gameObject.SetActive(!isActive);
        }

        /// <summary>
        /// Only the five section buttons take part; the menu and back buttons are untouched. For
        /// example, HighlightProducts leaves products not interactable and home, workflows, site
        /// planner and technician training interactable.
        /// </summary>
        private void Highlight(Button current)
        {
            foreach (var button in new[] { _homeButton, _productsButton, _workflowsButton, _sitePlannerButton, _technicianTrainingButton })
            {
                button.interactable = button != current;
            }
        }

        /// <summary>
        /// Only the NotAuthenticated state acts, hiding the logged-in items; the back-to-login
        /// button keeps its state, and other states change nothing.
        /// </summary>
        [Inject]
        private void Construct(ISessionProvider sessions) => sessions.SessionChanged += session =>
        {
            if (session.Authenticated == AuthenticationState.NotAuthenticated) _loggedInItems.SetActive(false);
        };

        /// <summary>
        /// Each button forwards its click to the matching event; the null-conditional invoke lets a
        /// click with no subscriber pass silently.
        /// </summary>
        private void Awake()
        {
            _homeButton.onClick.AddListener(() => HomeSelected?.Invoke());
            _productsButton.onClick.AddListener(() => ProductsSelected?.Invoke());
            _workflowsButton.onClick.AddListener(() => WorkflowsSelected?.Invoke());
            _sitePlannerButton.onClick.AddListener(() => SitePlannerSelected?.Invoke());
            _technicianTrainingButton.onClick.AddListener(() => TechnicianTrainingSelected?.Invoke());
            _menuButton.onClick.AddListener(() => MenuTriggered?.Invoke());
            _loginBackButton.onClick.AddListener(() => LoginBack?.Invoke());
        }
    }
}
