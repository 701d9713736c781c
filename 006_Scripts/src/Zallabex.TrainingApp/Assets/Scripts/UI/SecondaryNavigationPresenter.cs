using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The secondary navigation bar of a section: its items, its background and the back button,
    /// which requests a back navigation. Hidden, it keeps no items: shown again, it holds only the path opened since.
    /// </summary>
    internal sealed class SecondaryNavigationPresenter : ISecondaryNavigationService
    {
        [NotNull]
        private readonly ISecondaryNavigationView _view;

        internal SecondaryNavigationPresenter([NotNull] ISecondaryNavigationView view, [NotNull] IBackNavigationRequestService backNavigation)
        {
            if (backNavigation == null) throw new ArgumentNullException(nameof(backNavigation));

            _view = view ?? throw new ArgumentNullException(nameof(view));
            _view.NavigatingBack += backNavigation.NavigateBack;
        }

        public ISelectableItem AddItem(IImmediateTranslations caption, Action action) => _view.AppendItem(caption, action);

        public void Clear() => _view.Clear();

        internal void Hide()
        {
            _view.Clear();
            _view.Hide();
        }

        internal void SetBackground(bool isActive) => _view.SetNavigationBackground(isActive);

        internal void Show() => _view.Show();
    }
}
