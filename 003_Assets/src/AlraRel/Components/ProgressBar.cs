/*
 * A progress display whose fill, description and cancel button visibility are set from outside; a
 * click on cancel is passed on as CancelTriggered.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    /// <summary> A progress bar with a description and a cancel button. </summary>
    public sealed class ProgressBar : MonoBehaviour
    {
        [SerializeField, Tooltip("The filled image showing the progress.")]     private Image  _fill        = null;
        [SerializeField, Tooltip("The label describing the progress.")]         private Text   _description = null;
        [SerializeField, Tooltip("The button cancelling the operation.")]       private Button _cancel      = null;

        public event Action CancelTriggered;

        public void SetCancelVisible(bool visible)
        {
            _cancel.gameObject.SetActive(visible);
        }

        public void SetDescription(string description)
        {
            _description.text = description;
        }

        public void SetProgress(float progress)
        {
            // The value is a fill fraction: 0.5 fills the image halfway, and Image clamps values
            // outside 0 to 1.
            _fill.fillAmount = progress;
        }

        private void Awake()
        {
            // Subscribed once in Awake; a click with no listener does nothing.
            _cancel.onClick.AddListener(() => CancelTriggered?.Invoke());
        }
    }
}
