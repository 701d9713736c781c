/*
 * Unity view for the context selection screen. It turns clicks on the four launch buttons into
 * LaunchContextRequested with the matching SitePlannerContext, and clicks on the refresh button
 * into RefreshLaunchRequested. It also exposes whether the customer-area button can be clicked and
 * the text of that tile. An injected presenter is initialized after the listeners are wired in
 * OnAwake and is disposed together with the view.
 */
using System;
using Zallabex.TrainingApp.Data;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    public sealed class SitePlannerContextSelectionView : ViewBase, IDisposable, ISitePlannerContextSelectionView,
        ISitePlannerTileDescription
    {
        /// <summary>
        /// Zenject fills this field. It must be set before OnAwake, which calls Initialize on it.
        /// </summary>
        [Inject]
        private SitePlannerContextSelectionPresenter _presenter;

#pragma warning disable CS0649

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Button _launchCustomerAreaButton;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Button _launchSampleSitesButton;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Button _launchLatestProductsSitesButton;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Button _refreshButton;
        
        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Button _launchShowCaseSitesButton;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        private Text _customerAreaTileDescription;

#pragma warning restore CS0649
        public event Action<SitePlannerContext> LaunchContextRequested;
        public event Action RefreshLaunchRequested;


        /// <summary>
        /// True makes the customer-area button clickable and false greys it out. No other button is
        /// affected.
        /// </summary>
        public void DisableRestrictedContent(bool state)
        {
            _launchCustomerAreaButton.interactable = state;
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <summary>
        /// The button listeners are added before the presenter initializes.
        /// </summary>
        protected override void OnAwake()
        {
            _launchCustomerAreaButton.onClick.AddListener(HandleLaunchCustomerArea);
            _launchSampleSitesButton.onClick.AddListener(HandleLaunchSampleSites);
            _launchLatestProductsSitesButton.onClick.AddListener(HandleLatestProductsSites);
            _launchShowCaseSitesButton.onClick.AddListener(HandleShowCaseSites);
            // The refresh button raises RefreshLaunchRequested through
            // HandleCustomerAreaLaunchButton, not a launch event.
            _refreshButton.onClick.AddListener(HandleCustomerAreaLaunchButton);
            _presenter.Initialize();
        }

        private void HandleLaunchCustomerArea()
        {
            LaunchContextRequested?.Invoke(SitePlannerContext.CustomerArea);
        }
        
        private void HandleCustomerAreaLaunchButton()
        {
            RefreshLaunchRequested?.Invoke();
        }

        private void HandleLaunchSampleSites()
        {
            LaunchContextRequested?.Invoke(SitePlannerContext.SampleSites);
        }
        
        private void HandleLatestProductsSites()
        {
            LaunchContextRequested?.Invoke(SitePlannerContext.LatestProducts);
        }
        
        private void HandleShowCaseSites()
        {
            LaunchContextRequested?.Invoke(SitePlannerContext.ShowCaseSites);
        }

        /// <summary>
        /// Destroying the view disposes the presenter, so the presenter's lifetime ends with this
        /// component.
        /// </summary>
        protected override void OnDestroy()
        {
            Dispose();
        }

        /// <summary>
        /// The type argument is unboxed as SitePlannerContext, so any other boxed type throws
        /// InvalidCastException. Only CustomerArea has a text field; other contexts are ignored.
        /// </summary>
        public void SetNotAuthenticatedText(object type, string text)
        {
            if((SitePlannerContext) type == SitePlannerContext.CustomerArea)
                _customerAreaTileDescription.text = text;
        }
    }
}
