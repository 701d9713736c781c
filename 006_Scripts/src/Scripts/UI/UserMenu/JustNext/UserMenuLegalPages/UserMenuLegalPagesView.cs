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

        public void AddItem(IImmediateTranslations title, Action action) => GetComponent<SimpleSubMenu>().AddItem(title, action);

        public void Clear() => GetComponent<SimpleSubMenu>().Clear();

        private void OnDestroy() => _presenter?.Dispose();
    }
}
