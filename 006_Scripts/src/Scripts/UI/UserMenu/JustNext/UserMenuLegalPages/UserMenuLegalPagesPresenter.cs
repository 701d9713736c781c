/*
 * Lists legal page titles in the user menu and pushes the chosen page to an observer. Nothing
 * loads at construction; each reload event clears the view and streams every page from the
 * repository again.
 */
using JetBrains.Annotations;
using System;
using UniRx;
using Zallabex.TrainingApp.Domain;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserMenuLegalPagesPresenter : IDisposable
    {
        [NotNull]
        private readonly IObserver<LegalPage>      _pageSelector;
        [NotNull]
        private readonly IRepository<LegalPage>    _repository;
        [NotNull]
        private readonly IUserMenuLegalPagesView   _view;
        [CanBeNull]
        private IDisposable                        _subscription;

        internal UserMenuLegalPagesPresenter([NotNull] IUserMenuLegalPagesView view
                                           , [NotNull] IRepository<LegalPage> repository
                                           , [NotNull] ILegalPagesReloadEvent reloadEvent
                                           , [NotNull] IObserver<LegalPage> pageSelector)
        {
            _view         = view       ?? throw new ArgumentNullException( nameof(view) );
            _repository   = repository ?? throw new ArgumentNullException( nameof(repository) );
            _pageSelector = pageSelector;
            reloadEvent.ReloadTriggered += HandlePageReload;
        }

        public void Dispose() { _subscription?.Dispose(); }

        /// <summary>
        /// Selecting an item sends that page object to the page selector observer.
        /// </summary>
        private void HandleLegalPage([NotNull] LegalPage page) { _view.AddItem( page.Title, () => _pageSelector.OnNext( page ) ); }

        private void HandlePageReload() { ReloadPages(); }

        private void ReloadPages()
        {
            // Dispose comes before Clear, so an earlier load still in progress cannot add items to
            // the new list.
            _subscription?.Dispose();
            _view.Clear();

            // ObserveOnMainThread delivers pages on Unity's main thread, where the view can be
            // changed.
            _subscription = _repository.GetAll().ObserveOnMainThread().Subscribe( HandleLegalPage );
        }
    }
}
