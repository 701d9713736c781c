/*
 * Unity view that lists installable entities as instantiated item views inside a container, shows
 * a spinner while loading, and raises RefreshButtonClick when its refresh button is pressed. The
 * presenter, item template and item presenter factory are injected. The presenter drives the view
 * through Add, Clear and SetLoadingVisible. Each Add creates an item and re-sorts all items,
 * keeping the spinner after them, and destroying the view disposes the presenter.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// Defines a list of selection item views to select from installable entities, e.g. applications.
    /// Will inject all necessary data into generated selection item views.
    /// </summary>
    /// <typeparam name="T">The entity type for which the selection list should be generated.</typeparam>
    internal abstract class InstallableEntitySelectionViewBase<T> : ViewBase, IDisposable, IEntityLoadingSelectionView<T>
        where T : class, IInstallableEntity
    {
        [Inject]
        private InstallableEntitySelectionItemViewBase<T> _itemTemplate;

        [Inject]
        private InstallableEntitySelectionPresenter<T> _presenter;

        [Inject]
        private InstallableEntitySelectionItemPresenterFactory<T> _presenterFactory;

        [ChildGameObjectsOnly]
        [SerializeField]
        [Required]
        [Tooltip("The container transform for generated selection items.")]
        private Transform _itemContainer;

        [ChildGameObjectsOnly]
        [SerializeField]
        [Required]
        [Tooltip("The spinner game object displayed while the entity items are being generated.")]
        private GameObject _spinner;

        [ChildGameObjectsOnly]
        [SerializeField]
        [Required]
        [Tooltip("Refresh button object")]
        private GameObject _refreshBtnObject;

        /// <summary>
        /// Looked up in OnAwake from _refreshBtnObject. Start relies on it being set, since Unity
        /// runs Awake before Start.
        /// </summary>
        private Button _refreshButton;

        public event Action RefreshButtonClick;

        public void Add(T entity)
        {
            var licenseInformation = entity.LicenseInformation;
            // Entities with no license information, no license start or no license duration are
            // not shown at all.
            if (licenseInformation == null || licenseInformation.LicenseStart == null || !licenseInformation.LicenseDuration.HasValue)
            {
                return;
            }

            var instance = Instantiate(_itemTemplate, _itemContainer);
            // Each item gets the entity and the factory so it can build its own presenter.
            instance.Initialize(entity, _presenterFactory);
            SortItems();
        }

        public void Clear()
        {
            // The spinner is a child of the same container, so it is excluded here and survives a
            // clear. The children are copied to an array before any Destroy call.
            var objectsToDestroy = _itemContainer
                .OfType<Transform>()
                .Select(t => t.gameObject)
                .Where(o => o != _spinner)
                .ToArray();
            foreach (var obj in objectsToDestroy)
            {
                Destroy(obj);
            }
        }

        public void Dispose()
        {
            _presenter.Dispose();
        }

        public void SetLoadingVisible(bool visible)
        {
            // The refresh button is hidden while loading and shown again when loading ends, so a
            // refresh can only be requested between loads.
            _refreshBtnObject.SetActive(!visible);
            _spinner.SetActive(visible);
        }

        protected override void OnAwake()
        {
            _refreshButton = _refreshBtnObject.GetComponent<Button>();
        }

        private void Start()
        {
            _refreshButton.onClick.AddListener(() => { RefreshButtonClick?.Invoke(); });
        }

        protected override void OnDestroy()
        {
            _refreshButton.onClick.AddListener(() => { RefreshButtonClick?.Invoke(); });

            // Disposing here ends the presenter's active load when the view goes away.
            Dispose();
            base.OnDestroy();
        }

        private void SortItems()
        {
            // Items are ordered by SortingKey and each gets its position as sort order. E.g. three
            // items get 0, 1 and 2, and the spinner is moved to sibling index 3, after them.
            var items = _itemContainer
                .GetComponentsInChildren<InstallableEntitySelectionItemViewBase<T>>()
                .OrderBy(i => i.SortingKey)
                .ToArray();

            for (var i = 0; i < items.Length; i++)
            {
                items[i].SetSortOrder(i);
            }

            _spinner.transform.SetSiblingIndex(items.Length);
        }
    }
}
