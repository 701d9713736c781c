using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents a generic <see cref="IContentEntity"/> presenter.
    /// </summary>
    /// <typeparam name="T">The entity type.</typeparam>
    [RequireComponent(typeof(TileLayoutElement))]
    public abstract class ContentEntitySelectionItemView<T> : ClickableContentBox, IDisposable,
        IContentEntitySelectionItemView, IItemView where T : class, IContentEntity
    {
        /// <summary>
        ///     The presenter instance which will be using this view.
        /// </summary>
        [CanBeNull] private ContentEntitySelectionItemPresenter<T> _presenter;

        /// <summary>
        ///     The <see cref="GameObject" /> containing the visuals which indicate if this view supports the AR mode.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField,
         Tooltip("A small badge used to indicate that the entity section supports the AR mode."), Required]
        private GameObject _arBadge;

        /// <summary>
        ///     And complete label with background game object whichs state will be set when the view is completed.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField,
         Tooltip("Badge to be displayed for AR capable content."), Required]
        private GameObject _completeBadge;

        /// <inheritdoc />
        public event Action LaunchRequested;

        /// <inheritdoc />
        public void Dispose()
        {
            // There is no presenter before Initialize, so disposing then does nothing.
            _presenter?.Dispose();
        }

        /// <inheritdoc />
        public void SetARSupport(bool supported)
        {
            _arBadge.SetActive(supported);
        }

        /// <inheritdoc />
        public void SetCompletion(bool completed)
        {
            _completeBadge.gameObject.SetActive(completed);
        }

        /// <summary>
        ///     Initializes this instance.
        /// </summary>
        /// <param name="entity">The entity to be displayed.</param>
        /// <param name="presenterFactory">The factory for presenters.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="presenterFactory" /> or <paramref name="entity" /> is
        ///     <see langword="null" />.
        /// </exception>
        internal void Initialize([NotNull] T entity, [NotNull] ContentEntitySelectionItemPresenterFactory<T> presenterFactory)
        {
            // Both arguments are checked before a presenter exists, so a failed call leaves the
            // view without one.
            if (entity is null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            if (presenterFactory is null)
            {
                throw new ArgumentNullException(nameof(presenterFactory));
            }

            // Creating the presenter immediately fills the badges, texts and thumbnail and hooks
            // LaunchRequested.
            _presenter = presenterFactory.Create(entity, this);
        }

        /// <inheritdoc />
        protected override void OnSelected()
        {
            // A selection of the clickable box becomes a launch request. Without a presenter, or
            // any other subscriber, nothing happens.
            this.LaunchRequested?.Invoke();
        }

        /// <summary>
        ///     Called when the Game Object is destroyed.
        /// </summary>
        private void OnDestroy()
        {
            // Destroying the item ends its presenter's thumbnail subscription.
            this.Dispose();
        }
    }
}
