using System;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents class inheritance helper methods for the <see cref="ICurrentEntityProvider{T}" />.
    /// </summary>
    internal static class ExtensionsForICurrentEntityProvider
    {
        /// <summary>
        ///     Creates an <see cref="ICurrentEntityProvider{T}" /> which filters entities according to the specified predicate.
        /// </summary>
        /// <param name="provider">The provider providing the filtered entities.</param>
        /// <param name="filter">The filter which will be used.</param>
        /// <returns>The created provider.</returns>
        /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
        [NotNull]
        internal static ICurrentEntityProvider<T> Where<T>(
            [NotNull] this ICurrentEntityProvider<T> provider,
            [NotNull] Func<T, bool> filter) where T : class
        {
            // Every call creates a new wrapper, and each wrapper subscribes to provider.Changed.
            return new FilteringProvider<T>(provider, filter);
        }

        /// <summary>
        ///     Represents a provider which exposes only the entites which pass the filter.
        /// </summary>
        private sealed class FilteringProvider<T> : ICurrentEntityProvider<T> where T : class
        {
            /// <summary>
            ///     The filter which will be used.
            /// </summary>
            [NotNull] private readonly Func<T, bool> _filter;

            /// <summary>
            ///     The provider which this instance will base all decisions.
            /// </summary>
            [NotNull] private readonly ICurrentEntityProvider<T> _provider;

            /// <summary>
            ///     Initializes a new instance of the <see cref="FilteringProvider{T}" /> class.
            /// </summary>
            /// <param name="provider">The provider which this instance will base all decisions.</param>
            /// <param name="filter">The filter which will be used.</param>
            /// <exception cref="ArgumentNullException">Any argument is <see langword="null" />.</exception>
            internal FilteringProvider([NotNull] ICurrentEntityProvider<T> provider, [NotNull] Func<T, bool> filter)
            {
                _provider = provider ?? throw new ArgumentNullException(nameof(provider));
                _filter = filter ?? throw new ArgumentNullException(nameof(filter));
                // Every upstream change is forwarded after passing through the filter.
                _provider.Changed += this.HandleEntityChange;
            }

            /// <inheritdoc />
            /// <remarks>
            ///     This is a surrogate event and will not be raised repeatedly for same entity values.
            /// </remarks>
            public event Action<T> Changed;

            /// <inheritdoc />
            public T Current => this.Filter(_provider.Current);

            /// <summary>
            ///     Filters the specified entity and returns <see langword="null" /> if the value got filtered out.
            /// </summary>
            /// <param name="entity">The entity to be filtered.</param>
            /// <returns>The filterered value, or <see langword="null" /> if value got filtered out.</returns>
            [CanBeNull]
            private T Filter([CanBeNull] T entity)
            {
                // The filter also receives null when the underlying provider has no current
                // entity, so it must accept null. A rejected entity and no entity both come out as
                // null.
                if (!_filter(entity))
                {
                    return null;
                }

                return entity;
            }

            /// <summary>
            ///     Handles <see cref="ICurrentEntityProvider{T}.Changed" /> events.
            /// </summary>
            /// <param name="entity">The entity which was changed.</param>
            private void HandleEntityChange([CanBeNull] T entity)
            {
                // Subscribers receive the filtered value, which is null whenever the filter
                // rejects the entity.
                this.Changed?.Invoke(this.Filter(entity));
            }
        }
    }
}
