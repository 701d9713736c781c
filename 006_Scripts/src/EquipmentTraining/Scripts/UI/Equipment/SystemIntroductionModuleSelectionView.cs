/*
 * Main-menu view that builds the list of system introduction module entries. Each AppendItem call
 * clones the template prefab under the container and hooks the given callback to the clone's
 * Selected event. Clear destroys every child of the container. The injected presenter is disposed
 * when Unity destroys the view.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI.Equipment
{
    /// <summary>
    /// The main menu's system introduction module selection view.
    /// </summary>
    public sealed class SystemIntroductionModuleSelectionView : ViewBase, ISystemIntroductionModuleSelectionView
    {
        /// <summary>
        /// Disposes of the presenter.
        /// </summary>
        public void Dispose()
        {
            _presenter.Dispose();
        }

        /// <inheritdoc cref="ISystemIntroductionModuleSelectionView" />
        [NotNull]
        public IItemView AppendItem([NotNull] Action whenSelected)
        {
            // Null is rejected up front, so an item is never created without a selection handler.
            if (whenSelected == null) throw new ArgumentNullException(nameof(whenSelected));

            // Each call adds a new instance as the last child of the container; repeated calls are
            // not deduplicated.
            var item = Instantiate(_template, _container);

            // The handler stays subscribed for the life of the clone; only destroying it through
            // Clear ends that.
            item.Selected += whenSelected;

            return item;
        }

        /// <inheritdoc cref="IItemSelectionView" />
        public void Clear()
        {
            // Children are copied into an array first, so the loop does not walk the hierarchy it
            // is destroying.
            foreach (var child in _container.OfType<Transform>()
                                            .Select(t => t.gameObject)
                                            .ToArray())
            {
                Destroy(child);
            }
        }

        /// <summary>
        /// Disposes of the presenter when Unity destroys the game object.
        /// </summary>
        protected override void OnDestroy()
        {
            // The presenter is released before the base teardown runs.
            Dispose();

            base.OnDestroy();
        }
        
        /// <summary>
        /// Intentionally empty.
        /// </summary>
        protected override void OnAwake()
        {
        }

        [Inject]
        private SystemIntroductionModuleSelectionPresenter _presenter = null;

        [SerializeField, Required, ChildGameObjectsOnly]
        [Tooltip("The container to attach the selection items to.")]
        private Transform _container = null;

        [SerializeField, Required, AssetsOnly]
        [Tooltip("The template prefab for a system introduction module selection item.")]
        private SystemIntroductionModuleSelectionItem _template = null;
    }
}
