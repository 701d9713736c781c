/*
 * Fills the module selection view with system introduction modules sorted by key and reloads them
 * whenever the repository reports a change. Clicking an item shows that module in the screens
 * container, fades the container in and rebuilds the secondary navigation so that choosing another
 * module shows it as well. When back navigation is reported, the container is hidden. All
 * thumbnail streams and the load itself are held in one disposable set, which is reset on each
 * reload.
 */
using System;
using System.Linq;
using Zallabex.TrainingApp.Domain.Equipment;
using Zallabex.TrainingApp.UI.Components;
using JetBrains.Annotations;
using UniRx;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Equipment
{
    public sealed class SystemIntroductionModuleSelectionPresenter : IDisposable
    {
        #region Constructors

        public SystemIntroductionModuleSelectionPresenter(
            [NotNull] ISystemIntroductionModuleSelectionView view,
            [NotNull] ISystemIntroductionModuleRepository repository,
            [NotNull] HotspotScreensContainer container,
            [NotNull] SecondarySystemIntroductionModuleNavigation secondaryNavigation)
        {
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _repository = repository ?? throw new ArgumentNullException(nameof(repository));
            _secondaryNavigation = secondaryNavigation ?? throw new ArgumentNullException(nameof(secondaryNavigation));

            // Uses the container type's bool conversion rather than a plain null test.
            if (!container) throw new ArgumentNullException(nameof(container));
            _container = container;

            _secondaryNavigation.NavigatingBack += HandleBackNavigation;

            _repository.ModulesChanged += HandleChangedModules;

            // Loading starts in the constructor, so the view is populated as soon as the presenter
            // exists.
            ReloadModules();
        }

        #endregion

        #region Methods

        public void Dispose()
        {
            _subscriptions.Dispose();
            _secondaryNavigation.NavigatingBack -= HandleBackNavigation;

            _repository.ModulesChanged -= HandleChangedModules;
        }

        private void AppendModule([NotNull] SystemIntroductionModule module)
        {
            var item = _view.AppendItem(() =>
            {
                _container.Show(module);
                _container.FadeIn();
                // Passing _container.Show means a module picked in the secondary navigation
                // replaces the displayed one.
                _secondaryNavigation.Rebuild(module, _container.Show);
            });
            item.SetDescription(module.Description);
            item.SetTitle(module.Title);

            // Each thumbnail update is pushed to its item until the next reload or Dispose.
            _subscriptions.Add(module.Thumbnail.Subscribe(item.SetThumbnail));

            // Modules are registered in sorted order, which is the order Rebuild lists them in.
            _secondaryNavigation.AddModule(module);
        }

        private void HandleBackNavigation() => _container.Hide();

        private void HandleChangedModules() => ReloadModules();

        private void ReloadModules()
        {
            // Disposing the set's members also cancels a load still in progress, since the load
            // subscription is stored in the same set.
            foreach (var disposable in _subscriptions) disposable.Dispose();

            _subscriptions.Clear();
            _secondaryNavigation.Clear();
            _view.Clear();

            // ToArray waits for the whole stream so the sort sees every module; SelectMany then
            // emits them one by one. Keys "b", "a" arrive as "a", "b".
            _subscriptions.Add(_repository
                .GetAll()
                .ObserveOnMainThread()
                .ToArray()
                .Select(e => e.OrderBy(m => m.Key))
                .SelectMany(e => e)
                .Subscribe(AppendModule)
            );
        }

        #endregion

        #region Fields

        [NotNull]
        private readonly HotspotScreensContainer _container;

        [NotNull]
        private readonly ISystemIntroductionModuleRepository _repository;

        [NotNull]
        private readonly SecondarySystemIntroductionModuleNavigation _secondaryNavigation;

        [NotNull]
        private readonly ISystemIntroductionModuleSelectionView _view;

        [NotNull]
        private readonly CompositeDisposable _subscriptions = new CompositeDisposable();

        #endregion
    }
}
