using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Component that manages the state and behavior of virtual toggle buttons in the simulation.
    /// </summary>
    public sealed class VirtualToggleManager : MonoBehaviour
    {
        /// <summary>
        /// The current active virtual toggle button.
        /// </summary>
        [Tooltip("Current active virtual toggle button")]
        public VirtualToggle CurrentActiveButton;

        /// <summary>
        /// The state of the current active virtual toggle button.
        /// </summary>
        [Tooltip("State of current active virtual toggle button")]
        public bool CurrentActiveButtonState;

        /// <summary>
        /// List of toggle buttons used to enable/disable other buttons.
        /// </summary>
        [FormerlySerializedAs("toggleButtons")]
        [Required, SerializeField, Tooltip("List of toggle buttons used to enable/disable other buttons")]
        private List<VirtualToggle> _toggleButtons;
        
        /// <summary>
        /// The game object of spot light collimator
        /// </summary>
        [FormerlySerializedAs("Collimator")]
        [SerializeField, Tooltip("Collimator spot light")]
        private GameObject _collimator;

        /// <summary>
        /// Awake is called when the script instance is being loaded.
        /// </summary>
        private void Awake()
        {
            foreach (var toggleButton in _toggleButtons)
            {
                // Every managed toggle routes its changes through DisableAllToggleButtons, which
                // makes the set mutually exclusive.
                toggleButton.EffectsBeforeChange += DisableAllToggleButtons;
            }
        }

        /// <summary>
        /// Called from Spot Photography Coordinator to initialize the game object for collimator
        /// </summary>
        public void InitializeController()
        {
            if (_collimator == null)
            {
                // The collimator is looked up by tag only when nothing was assigned, and it starts
                // hidden until its toggle turns on.
                _collimator = GameObject.FindGameObjectWithTag("Collimator");
                _collimator.SetActive(false);
            }
        }

        /// <summary>
        /// Disables all toggle buttons except the specified one.
        /// </summary>
        /// <param name="virtualToggle">The virtual toggle button that should remain active.</param>
        /// <param name="isToggleOn">Indicates whether the toggle button should be on or off.</param>
        private void DisableAllToggleButtons(VirtualToggle virtualToggle, bool isToggleOn)
        {
            foreach (var toggleButton in _toggleButtons)
            {
                // All toggles, including the requested one, are switched off first. Only the
                // requested one then receives the new state.
                toggleButton.ChangeToggleState(false);
            }

            virtualToggle.ChangeToggleState(isToggleOn);
            // This is recorded even when isToggleOn is false, so CurrentActiveButton may refer to
            // a toggle that is now off.
            CurrentActiveButton = virtualToggle;
            CurrentActiveButtonState = isToggleOn;

            // Enable the collimator game object if the collimator toggle button was pressed
            if (_collimator != null && CurrentActiveButton.transform.name.Equals("Collimator"))
            {
                // The collimator follows the new state, so turning its toggle off hides it. The
                // match requires the object name to be exactly "Collimator".
                EnableCollimator();
            }
            else if (_collimator != null)
            {
                // Any other toggle hides the collimator, whatever that toggle's new state is.
                _collimator.SetActive(false);
            }
        }

        /// <summary>
        /// Enables the Collimator game object.
        /// </summary>
        private void EnableCollimator()
        {
            if (_collimator != null)
            {
                _collimator.SetActive(CurrentActiveButtonState);
            }
        }
    }
}
