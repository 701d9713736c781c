using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides methods to manage the context's secondary navigation
    /// capability.
    /// </summary>
    public interface ISecondaryNavigationService
    {
        /// <summary>
        /// Adds an selectable item to the secondary navigation.
        /// </summary>
        /// <param name="caption">The item's text.</param>
        /// <param name="action">The action to invoke when the item
        /// is clicked.</param>
        /// <returns>A <see cref="ISelectableItem"/>, providing control
        /// over the newly generated item.</returns>
        [NotNull]
        ISelectableItem AddItem([NotNull] IImmediateTranslations caption, [NotNull] Action action);

        /// <summary>
        /// Clears all navigation items.
        /// </summary>
        void Clear();
    }
}
