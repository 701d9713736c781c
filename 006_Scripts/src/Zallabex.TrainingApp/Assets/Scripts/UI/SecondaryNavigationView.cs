/*
 * Turns the back and refresh button clicks into events and hands item management to the
 * SimpleSubMenu on the same object, with the background toggled separately.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// The secondary navigation bar: a back button, the section's items and a refresh button.
    /// </summary>
    [RequireComponent(typeof(SimpleSubMenu))]
    internal sealed class SecondaryNavigationView : ViewBase, ISecondaryNavigationView
    {
        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _backButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private Button _refreshButton;

        [SerializeField, Required, ChildGameObjectsOnly]
        private GameObject _background;

        public event Action NavigatingBack;

        public event Action RefreshButtonClick;

        /// <summary>
        /// RequireComponent guarantees the SimpleSubMenu is present; it is looked up on each call
        /// rather than cached.
        /// </summary>
        public ISelectableItem AppendItem(IImmediateTranslations caption, Action action) => GetComponent<SimpleSubMenu>().AddItem(caption, action);

        public void Clear() => GetComponent<SimpleSubMenu>().Clear();

        public void SetNavigationBackground(bool isActive) => _background.SetActive(isActive);

        public void ShowRefreshButton(bool visible) => _refreshButton.gameObject.SetActive(visible);

        /// <summary>
        /// The refresh button starts hidden and shows only after ShowRefreshButton(true); this
        /// method leaves the back button's visibility as it is.
        /// </summary>
        protected override void OnAwake()
        {
            _backButton.onClick.AddListener(() => NavigatingBack?.Invoke());
            _refreshButton.onClick.AddListener(() => RefreshButtonClick?.Invoke());
            ShowRefreshButton(false);
        }
    }
}
