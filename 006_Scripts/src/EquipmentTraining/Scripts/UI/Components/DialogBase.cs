using System;
using DG.Tweening;
using Zallabex.TrainingApp.Domain;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// Base implementation for a responsive in-world dialog.
    /// </summary>
    [UnityEngine.RequireComponent(typeof(RectTransform))]
    public abstract class DialogBase : MonoBehaviour
    {
        [SerializeField, Tooltip("Set to true to display the dialog initially, false to hide it.")]
        [FormerlySerializedAs("show")]
        private bool _visible = false;
        
        [SerializeField]
        private CanvasGroup _canvas = null;
        
        /// <summary>
        /// Called when the dialog was closed.
        /// </summary>
        public event Action Closed;

        /// <summary>
        /// Closes the dialog (changes its alpha property to zero).
        /// </summary>
        public void Close()
        {
            // The flag and raycast blocking change at once, while the fade takes 0.3 s. The dialog
            // stops taking input while still visible. Closed fires at the start of the fade, and
            // the game object stays active.
            _visible = false;

            _canvas.DOFade(0f, 0.3f);
            _canvas.blocksRaycasts = false;

            Closed?.Invoke();
        }

        /// <summary>
        /// Shows the dialog (changes its alpha property to one).
        /// </summary>
        public void Show()
        {
            // The object is activated first so the fade can run even when the dialog starts
            // inactive in the scene.
            gameObject.SetActive(true);

            _visible = true;
            
            _canvas.DOFade(1f, 0.3f);
            _canvas.blocksRaycasts = true;
        }

        #region Unity Callbacks

        /// <summary>
        /// Updates the canvas group's initial alpha value and raycast blocking.
        /// </summary>
        private void Awake()
        {
            // The initial state is applied without a tween, so the first frame shows no fade.
            _canvas.alpha = _visible ? 1 : 0;
            _canvas.blocksRaycasts = _visible;
        }

        #endregion // Unity Callbacks
    }
}
