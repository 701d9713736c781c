/*
 * Forwards item creation and clearing to the SimpleSubMenu on the same GameObject. Zenject injects
 * the presenter field, which builds the language list through these two methods.
 */
using System;
using Zallabex.TrainingApp.Domain;
using Zallabex.Common.Localization;
using UnityEngine;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    [RequireComponent(typeof(SimpleSubMenu))]
    public sealed class UserMenuLanguageView : MonoBehaviour, IUserMenuLanguageView
    {
        [Inject]
        private UserMenuLanguagePresenter _presenter;

        public ISelectableItem AddItem(IImmediateTranslations caption, Action whenSelected)
        {
            return GetComponent<SimpleSubMenu>().AddItem( caption, whenSelected );
        }

        public void Clear()
        {
            GetComponent<SimpleSubMenu>().Clear();
        }

        private void Awake()
        {
        }
    }
}
