/*
 * User menu backdrop: a press closes every child submenu and then raises BackdropClicked.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    internal sealed class UserMenuView : ViewBase, IUserMenuView, IPointerDownHandler
    {
        [Inject]
        private UserMenuPresenter _presenter;

        /// <summary>
        /// Unity's event system calls this for presses on this object or on children that have no
        /// pointer-down handler of their own.
        /// </summary>
        public void OnPointerDown(PointerEventData eventData)
        {
            SimpleMenuItem[] submenus = GetComponentsInChildren<SimpleMenuItem>();

            foreach (SimpleMenuItem submenu in submenus)
            {
                // Submenus are closed before the event, so they are hidden when the listener fades
                // the menu out.
                submenu.HideSubMenu();
            }

            BackdropClicked?.Invoke();
        }

        public event Action BackdropClicked;

        protected override void OnAwake() { }
    }
}
