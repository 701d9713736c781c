/*
 * Overlay that shows workflow overview pages as tabs. The injected presenter fills it through
 * AddPage and Clear; each page is instantiated under the viewport and paired with a tab whose
 * selection sets the page's visibility. The close button and any pointer press that reaches this
 * object raise Closed, switching tabs scrolls back to the top, and destruction disposes the
 * presenter.
 */
using System;
using System.Linq;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Workflows;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace Zallabex.TrainingApp.UI.Workflows
{
    /// <summary>
    /// A view for an instance of <see cref="IWorkflowOverviewView"/>.
    /// </summary>
    internal sealed class WorkflowOverviewView : ViewBase, IDisposable, IPointerDownHandler, IWorkflowOverviewView
    {
        [Inject]
        WorkflowOverviewPresenter _presenter = null!;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The close button that hides the overlay on click.")]
        Button _closeButton = null!;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The viewport transform where the pages shall be attached.")]
        Transform _viewport = null!;

        [AssetsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The template prefab for a workflow overview page.")]
        WorkflowOverviewPageView _template = null!;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The tab control used to switch between the overview pages.")]
        WorkflowOverviewTabControl _tabs = null!;

        [ChildGameObjectsOnly]
        [Required]
        [SerializeField]
        [Tooltip("The scroll control to reset its position on a change of the selected tab.")]
        ScrollRect _scroll = null!;

        /// <summary>
        /// An event that is raised when the view is requested to be closed.
        /// </summary>
        public event Action? Closed;

        public Transform AddPage(IImmediateTranslations title)
        {
            var page = Instantiate(_template, _viewport);
            var tab = _tabs.Add(title, page.SetVisible);
            // The page starts visible only when its tab is selected, which after a Clear is the
            // first page added.
            page.SetVisible(tab.Selected);
            return page.transform;
        }

        public void Clear()
        {
            // Destroy takes effect at the end of the frame, while the tab control removes its tabs
            // immediately.
            foreach (var child in _viewport.OfType<Transform>().Select(t => t.gameObject).ToArray())
                Destroy(child);

            _tabs.Clear();
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            HandleClose();
        }

        protected override void OnAwake()
        {
            _closeButton.onClick.AddListener(HandleClose);
            _tabs.TabChanged += HandleTabChange;
        }

        /// <summary>
        /// Disposing first ends the presenter's page and block subscriptions, so no page is added
        /// to this destroyed view.
        /// </summary>
        protected override void OnDestroy()
        {
            Dispose();
            base.OnDestroy();
        }

        void HandleClose()
        {
            Closed?.Invoke();
        }

        void HandleTabChange()
        {
            // A normalized vertical position of 1 is the top of the scroll content.
            _scroll.verticalNormalizedPosition = 1f;
        }
    }
}
