using System;
using System.Linq;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;
using UniRx;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a view for the generic <see cref="IEntitySelectionView{T}" />.
    /// </summary>
    /// <typeparam name="TInstallableEntity">The installable entity type.</typeparam>
    /// <typeparam name="TContentEntity">The content entity type.</typeparam>
    internal abstract class ContentEntitySelectionViewBase<TInstallableEntity, TContentEntity> : ViewBase, IDisposable,
        IEntitySelectionView<TContentEntity>
        where TInstallableEntity : class, IInstallableEntity where TContentEntity : class, IContentEntity
    {
        /// <summary>
        ///     The presenter factory for selection items.
        /// </summary>
        [Inject] private ContentEntitySelectionItemPresenterFactory<TContentEntity> _itemPresenterFactory;

        /// <summary>
        ///     The view which serves as a template for selection items.
        /// </summary>
        [Inject] private ContentEntitySelectionItemView<TContentEntity> _itemTemplate;

        /// <summary>
        ///     The presenter responsible for handling interactions with this view.
        /// </summary>
        [Inject] private ContentEntitySelectionPresenter<TInstallableEntity, TContentEntity> _presenter;

        /// <summary>
        ///     The container for generated selection items.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField,
         Tooltip("The container transform for generated selection items."), Required] 
        private Transform _itemContainer;

        /// <inheritdoc />
        /// <remarks>
        ///     This will only be called in the <see cref="IViewState.Enter" /> context. This view should be accessible
        ///     <b>after</b> calling <see cref="IViewState.Exit" />.
        /// </remarks>
        public void Add(TContentEntity entity)
        {
            // Every entity gets its own clone of the template under the container, and all clones
            // share one presenter factory.
            Instantiate(_itemTemplate, _itemContainer).Initialize(entity, _itemPresenterFactory);
        }

        /// <inheritdoc />
        /// <remarks>
        ///     This will only be called in the <see cref="IViewState.Enter" /> context. This view should be accessible
        ///     <b>after</b> calling <see cref="IViewState.Exit" />.
        /// </remarks>
        public void Clear()
        {
            // The children are copied into an array first, so the loop does not walk the transform
            // while its children are being removed. Unity destroys them at the end of the frame.
            foreach (var entities in _itemContainer.OfType<Transform>().Select(t => t.gameObject).ToArray())
            {
                Destroy(entities);
            }
        }

        /// <summary>
        ///     Disposes all disposables.
        /// </summary>
        public void Dispose()
        {
            // Ends the presenter's entity subscription. Each item view disposes its own presenter
            // when it is destroyed.
            _presenter.Dispose();
        }

        /// <inheritdoc />
        protected override void OnAwake()
        {
        }


        /// <summary>
        ///     Called when the game object is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            // The presenter is disposed before the base teardown runs.
            this.Dispose();
            base.OnDestroy();
        }
    }
}
