/*
 * Generic list view of installable entities, with a text filter and a loading spinner. Add clones
 * the injected item template into the container, re-sorts all items and records the new item under
 * its English title. The input field's listener then shows only the items whose title contains the
 * typed text. Clear destroys every container child except the spinner and empties the filter and
 * the lookup. The secondary bar's refresh button is forwarded as RefreshButtonClick and is shown
 * only while the loading visuals are hidden; destroying the view unhooks it, hides the button and
 * disposes the injected presenter.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A view showing selection of installable entities.
    /// </summary>
    /// <typeparam name="T">The type of installable content entity.</typeparam>
    internal abstract class InstallableSiteSelectionViewBase<T> : ViewBase, IEntityLoadingSelectionView<T>
        where T : class, IInstallableEntity
    {
        
        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The container transform for generated selection items.")]
        private Transform _itemContainer;

        [Inject]
        private InstallableEntitySelectionItemViewBase<T> _itemTemplate;

        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The spinner game object displayed while the entity items are being generated.")]
        private GameObject _spinner;

        [Inject]
        private ISecondaryNavigationView _secondaryNavigationView;
        /// <summary>
        /// Maps each item's English title to its view for the search filter, so the titles must be
        /// unique.
        /// </summary>
        private Dictionary<string, InstallableEntitySelectionItemViewBase<T>> _viewData =
            new Dictionary<string, InstallableEntitySelectionItemViewBase<T>>();

        [Inject]
        private InstallableSiteSelectionPresenter<T> _presenter;
        [Inject]
        private InstallableEntitySelectionItemPresenterFactory<T> _presenterFactory;

        [Required, ChildGameObjectsOnly, SerializeField]
        private InputField _inputField;

        [Required, ChildGameObjectsOnly, SerializeField]
        private GameObject _inputFieldContainer;

        /// <inheritdoc />
        public event Action RefreshButtonClick;

        /// <inheritdoc />
        public void Add(T entity)
        {
            InstallableEntitySelectionItemViewBase<T> item = Instantiate(_itemTemplate, _itemContainer);
            item.Initialize(entity, _presenterFactory);

            SortItems();

            // Dictionary.Add throws on a duplicate English title; by then the item has already
            // been instantiated and sorted.
            _viewData.Add(entity.Title.GetText("EN"),item);
        }

        /// <inheritdoc />
        public void Clear()
        {
            // clear the items
            foreach (var item in _itemContainer
                .OfType<Transform>()
                .Select(t => t.gameObject)
                .Where(o => o != _spinner)
                .ToArray())
            {
                // The children are snapshotted with ToArray before destroying; the spinner lives
                // in the same container and must survive.
                Destroy(item);
            }
            _inputField.text = string.Empty;
            _viewData.Clear();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <summary>
        /// Sets whether or not the loading visuals should be displayed.
        /// </summary>
        /// <param name="visible">Whether to display the loading visuals.</param>
        public void SetLoadingVisible(bool visible)
        {
            // The refresh button and search field are shown only when the loading visuals are
            // hidden, and the spinner only when they are shown.
            _secondaryNavigationView.ShowRefreshButton(!visible);
            _spinner.SetActive(visible);
            _inputFieldContainer.SetActive(!visible);
        }
        
        protected override void OnAwake()
        {
            _inputField.onValueChanged.AddListener(searchInput);
        }

        private void Start()
        {
            // The refresh button starts hidden until SetLoadingVisible(false) reveals it.
            _secondaryNavigationView.ShowRefreshButton(false);
            _secondaryNavigationView.RefreshButtonClick += HandleSecondaryBarRefresh;
        }

        private void HandleSecondaryBarRefresh()
        {
            RefreshButtonClick?.Invoke();
        }

        protected override void OnDestroy()
        {
            _secondaryNavigationView.RefreshButtonClick -= HandleSecondaryBarRefresh;
            _secondaryNavigationView.ShowRefreshButton(false);
            // Disposes the presenter before the base class teardown runs.
            Dispose();
            base.OnDestroy();
            _inputField.onValueChanged.RemoveListener(searchInput);
        }

        private void SortItems()
        {
            // GetComponentsInChildren without arguments skips inactive objects, so items hidden by
            // the filter are left out of the ordering.
            var children = _itemContainer.GetComponentsInChildren<InstallableEntitySelectionItemViewBase<T>>()
                .OrderBy(i => i.SortingKey).ToArray();

            for (var i = 0; i < children.Length; i++)
            {
                // Each item gets its rank in SortingKey order as its sort order.
                children[i].SetSortOrder(i);
            }

            // Moves the spinner to the index equal to the item count, after the items; with 3
            // items it goes to index 3.
            _spinner.transform.SetSiblingIndex(children.Length);
        }

        private void searchInput(string searchKeyword)
        {
            // Every item is made visible first, so each keystroke filters the full list rather
            // than the previous result.
            ResetViewRendering();

            if (string.IsNullOrEmpty(searchKeyword))
            {
                // An empty keyword also reactivates the fourth child of the container's first
                // child; a non-empty keyword leaves it as it is.
                _inputFieldContainer.transform.GetChild(0).GetChild(3).gameObject.SetActive(true);
                return;
            }

            // Case-insensitive substring match on the title key: the keyword "north" keeps
            // "Northgate" and hides "South Yard".
            foreach (var layoutElement in _viewData
                    .Where(data => !data.Key.ToLower().Contains(searchKeyword.ToLower())).Select(data => data.Value.gameObject))
            {
                layoutElement.SetActive(false);
            }
        }

        private void ResetViewRendering()
        {
            foreach (var layoutElement in _viewData.Select(data =>  data.Value.gameObject))
            {
                layoutElement.SetActive(true);
            }
        }
    }
}
