/*
 * Builds the secondary navigation for system introduction modules and reports when the user
 * navigates back. Modules are collected with AddModule in add order. Rebuild locks navigation,
 * lists one item per module, highlights the current module and arms the back handler. A back
 * navigation unlocks navigation, detaches the handler and raises this class's own NavigatingBack,
 * so listeners hear about it only through this object.
 */
using System;
using System.Collections.Generic;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Equipment
{
    public sealed class SecondarySystemIntroductionModuleNavigation : IBackNavigationNotificationService
    {
        #region Events

        public event Action NavigatingBack;

        #endregion

        #region Constructors

        public SecondarySystemIntroductionModuleNavigation(
            [NotNull] IBackNavigationNotificationService backNavigation,
            [NotNull] ISecondaryNavigationLock navigationLock,
            [NotNull] ISecondaryNavigationService secondaryNavigation)
        {
            _backNavigation = backNavigation ?? throw new ArgumentNullException(nameof(backNavigation));
            _navigationLock = navigationLock ?? throw new ArgumentNullException(nameof(navigationLock));
            _secondaryNavigation = secondaryNavigation ??
                                   throw new ArgumentNullException(nameof(secondaryNavigation));

            backNavigation.NavigatingBack += HandleBackNavigation;
        }

        #endregion

        #region Methods

        internal void AddModule([NotNull] SystemIntroductionModule module) => _modules.Add(module);

        /// <summary>
        /// Items appear in AddModule order; the item whose module is the same instance as
        /// currentModule is selected.
        /// </summary>
        internal void Rebuild([NotNull] SystemIntroductionModule currentModule,
            [NotNull] Action<SystemIntroductionModule> onSelected)
        {
            _navigationLock.LockNavigation();
            _secondaryNavigation.Clear();

            // This re-attaches the handler that HandleBackNavigation detaches, so each Rebuild
            // arms back navigation again.
            _backNavigation.NavigatingBack += HandleBackNavigation;

            foreach (var module in _modules)
            {
                // The foreach variable is fresh for each iteration, so each item's callback passes
                // its own module.
                var item = _secondaryNavigation.AddItem(module.Title, () => onSelected(module));

                if (ReferenceEquals(module, currentModule)) item.Select();
            }
        }

        /// <summary>
        /// Only the module list is emptied; items already added to the navigation service stay
        /// until the next Rebuild clears them.
        /// </summary>
        internal void Clear() => _modules.Clear();

        private void HandleBackNavigation()
        {
            _navigationLock.UnlockNavigation();
            _backNavigation.NavigatingBack -= HandleBackNavigation;

            NavigatingBack?.Invoke();
        }

        #endregion

        #region Fields

        [NotNull]
        private readonly IBackNavigationNotificationService _backNavigation;

        [NotNull]
        private readonly ISecondaryNavigationLock _navigationLock;

        [NotNull]
        private readonly ISecondaryNavigationService _secondaryNavigation;

        [NotNull]
        private readonly List<SystemIntroductionModule> _modules = new List<SystemIntroductionModule>();

        #endregion
    }
}
