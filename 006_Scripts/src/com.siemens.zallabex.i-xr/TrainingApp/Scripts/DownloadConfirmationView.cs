using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI
{
    /// <summary>
    ///     Represents the download confirmation view.
    /// </summary>
    public sealed class DownloadConfirmationView : ViewBase, IDownloadConfirmationView, IDisposable
    {
        /// <summary>
        ///     The presenter which will be controlling this view.
        /// </summary>
        [Inject] private DownloadConfirmationPresenter _presenter;

        /// <summary>
        ///     The button which raises cancellation requests.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField, Tooltip("The button to cancel the download process."), Required]
        private Button _cancelButton;

        /// <summary>
        ///     The button which raises confirmation requests.
        /// </summary>
        [ChildGameObjectsOnly, SerializeField, Tooltip("The button to confirm the download process."), Required]
        private Button _confirmButton;

        /// <summary>
        ///     The label which displays available device memory.
        /// </summary>
        [SerializeField, Required]
        private Text _deviceMemoryValueLabel;

        /// <summary>
        ///     The label which displays required memory.
        /// </summary>
        [SerializeField, Required]
        private Text _requiredMemoryValueLabel;

        /// <inheritdoc />
        public event Action Cancel;

        /// <inheritdoc />
        public event Action Confirm;

        /// <inheritdoc />
        public void Dispose()
        {
            // The presenter's lifetime is tied to this view.
            _presenter.Dispose();
        }

        /// <inheritdoc />
        public void SetAvailableMemory(int megaByte)
        {
            // The value is taken in megabytes and formatted by FormatMemory.
            _deviceMemoryValueLabel.text = FormatMemory(megaByte);
        }

        /// <inheritdoc />
        public void SetRequiredMemory(int megaByte)
        {
            _requiredMemoryValueLabel.text = FormatMemory(megaByte);
        }

        /// <inheritdoc />
        protected override void OnAwake()
        {
            // The confirm button raises Confirm and the cancel button raises Cancel. Nothing is
            // raised before OnAwake.
            _confirmButton.onClick.AddListener(this.HandleCommitPressed);
            _cancelButton.onClick.AddListener(this.HandleCancelPressed);
        }

        /// <summary>
        ///     Called when the <see cref="GameObject" /> is destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            // The presenter is disposed before the base teardown runs.
            this.Dispose();
            base.OnDestroy();
        }

        /// <summary>
        ///     Formats the specified mega byte value.
        /// </summary>
        /// <param name="megaByte">The value which will be displayed.</param>
        /// <returns>The formatted string.</returns>
        [NotNull]
        private static string FormatMemory(int megaByte)
        {
            // Example: 1536 gives "1.5 GB", 1024 gives "1.0 GB", 512 gives "512 MB". With the "#"
            // format, 0 prints no digits, leaving " MB". The decimal separator follows the current
            // culture.
            return megaByte >= 1024 ? $"{megaByte / 1024f:F1} GB" : $"{megaByte:#} MB";
        }

        /// <summary>
        ///     Handles cancel button's clicked event.
        /// </summary>
        private void HandleCancelPressed()
        {
            this.Cancel?.Invoke();
        }

        /// <summary>
        ///     Handles confirm button's clicked event.
        /// </summary>
        private void HandleCommitPressed()
        {
            this.Confirm?.Invoke();
        }
    }
}
