using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// Separate component to wire the Toggle component for MAGNUS in the Zenject container and publicly expose the onValueChange method
    /// </summary>
    [RequireComponent(typeof(Toggle))]
    public sealed class ConfigToggle : MonoBehaviour
    {
        [SerializeField] private GameObject Configuration_Box;
        [SerializeField] private Button SiemensTableLaunchButton;
        [SerializeField] private Button MagnusTableLaunchButton;

        public event Action<bool> Toggled;

        /// <summary>
        /// Displays the correct state of the toggle component
        /// </summary>
        /// <param name="state">The state to be displayed by the component</param>
        public void SetToggle(bool state)
        {
            // SetToggle can run before Awake, so wiring happens lazily. A null _label marks the
            // component as unwired.
            if (_label is null)
                Wire();

            // A changed isOn raises onValueChanged and so runs TrackToggle, which also shows or
            // hides Configuration_Box. The nested call sets the same value, so nothing is raised
            // again.
            _toggle.isOn = state;
            _label.ChangeTranslation(state ? _onTranslation : _offTranslation);
            RefreshLabel();
        }

        #region Unity Callbacks

        private void Awake()
        {
            if (_label is null)
            {
                Wire();
            }
            _offTranslation.Wire();
            _onTranslation.Wire();
        }

        private void OnEnable()
        {
            // This runs on every enable, after Awake. Both launch buttons must be assigned in the
            // inspector. The Siemens button turns the Magnus table off and the Magnus button turns
            // it on.
            SiemensTableLaunchButton.onClick.AddListener(() => _configurationService.DisableMagnusTable());
            MagnusTableLaunchButton.onClick.AddListener(() => _configurationService.EnableMagnusTable());
        }
        private void OnDestroy()
        {
            // When this toggle is destroyed, the table type falls back to Siemens whatever was
            // chosen last.
            _configurationService.SetCurrentTableType(CurrentTableType.Siemens);
            _offTranslation.Unwire();
            _onTranslation.Unwire();
        }

        private void OnValidate()
        {
            _offTranslation.Wire();
            _onTranslation.Wire();
        }

        private void Reset()
        {
            _offTranslation.Reset();
            _onTranslation.Reset();
        }

        #endregion // Unity Callbacks

        #region Private

        /// <summary>
        /// Callback that is used to track the toggle value.
        /// </summary>
        /// <param name="value">The new toggle value.</param>
        private void TrackToggle(bool value)
        {
            SetToggle(value);

            // The configuration box visibility always follows the toggle state, and is set before
            // Toggled is raised.
            if (value) 
                Configuration_Box.SetActive(true);
            if (!value) 
                Configuration_Box.SetActive(false);

            Toggled?.Invoke(value);
        }

        /// <summary>
        /// Resets the label to CAPS the text, in cases that change had no effect on the UI
        /// </summary>
        private void RefreshLabel()
        {
            // Disabling and re-enabling in the same call re-runs the label's enable handling
            // without a visible frame in between.
            _label.enabled = false;
            _label.enabled = true;
        }

        #endregion // Private

        #region Wiring

        /// <summary>
        /// Wires the required components.
        /// </summary>
        private void Wire()
        {
            _toggle = GetComponent<Toggle>();
            _toggle.onValueChanged.AddListener(TrackToggle);

            _label = GetComponentInChildren<LocalizedText>();
        }

        #endregion // Wiring

        #region Fields

        [SerializeField]
        private TranslationReference _offTranslation = new TranslationReference();

        [SerializeField]
        private TranslationReference _onTranslation = new TranslationReference();

        [Inject]
        private IConfigurationService _configurationService;

        private LocalizedText _label;
        private Toggle _toggle;

        #endregion // Fields
    }
}
