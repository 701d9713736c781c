/*
 * Log-out button view: Awake hooks up the button so that each click raises LogOutRequested.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    /// A view for logging out.
    /// </summary>
    internal sealed class LogOutView : MonoBehaviour, ILogOutView
    {
        /// <summary>
        /// The log out button.
        /// </summary>
        [SerializeField, Required, ChildGameObjectsOnly, Tooltip("The log out button.")]
        private Button _button;

        /// <summary>
        /// The presenter's constructor subscribes to LogOutRequested on the view it is given.
        /// </summary>
        [Inject]
        private LogOutPresenter _presenter;

        /// <inheritdoc />
        public event Action LogOutRequested;

        private void Awake()
        {
            _button.onClick.AddListener(HandleClick);
        }

        private void HandleClick()
        {
            LogOutRequested?.Invoke();
        }
    }
}
