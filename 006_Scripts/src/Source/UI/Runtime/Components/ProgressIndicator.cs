using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// A progress indicator allowing to report progress using <see cref="Report"/>.
    /// </summary>
    public sealed class ProgressIndicator : MonoBehaviour, IProgress<float>
    {
        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("Label used to display current progress in percent.")]
        private Text _label;

        [SerializeField]
        [ChildGameObjectsOnly]
        [Required]
        [Tooltip("Progress bar image used to display current progress.")]
        private Image _progressBar;

        /// <summary>
        /// Reports <paramref name="progress"/>. This value is automatically clamped between 0 and 1.
        /// </summary>
        public void Report(float progress)
        {
            // Out-of-range input is pinned, so 1.2 shows a full bar and "100%".
            progress = Mathf.Clamp01(progress);
            _progressBar.fillAmount = progress;
            // The label is rounded to whole percent, so 0.456 displays "46%".
            _label.text = $"{Mathf.RoundToInt(progress * 100)}%";
        }

        private void Awake()
        {
            // Starting at 0 means the bar and label never show leftover scene values before the
            // first report.
            ResetIndicator();
        }

        private void ResetIndicator()
        {
            Report(0);
        }
    }
}
