using System;
using Zallabex.Common.Localization;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The user menu's list of legal pages.
    /// </summary>
    [RequireComponent(typeof(SimpleSubMenu))]
    internal sealed class UserMenuLegalPagesView : MonoBehaviour, IUserMenuLegalPagesView
    {
        [Inject]
        private UserMenuLegalPagesPresenter _presenter;

        // An item opens its page and turns itself off again, so that a page closed opens again with one click.
        public void AddItem(IImmediateTranslations title, Action action) =>
            ((SelectableItemView)GetComponent<SimpleSubMenu>().AddItem(title, action)).gameObject.AddComponent<ForceToggleOff>();

        public void Clear() => GetComponent<SimpleSubMenu>().Clear();

        private void OnDestroy() => _presenter?.Dispose();
    }
}
