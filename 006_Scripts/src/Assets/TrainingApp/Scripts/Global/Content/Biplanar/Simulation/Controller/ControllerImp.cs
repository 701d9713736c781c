/*
 * Chooses one of two serialized system controllers at start from the injected device
 * configuration, then passes position commands from the injected IControllerWarlock to it.
 * HandleCommand only records the latest position. Each Update compares that position with the
 * previous frame's value, selects the new position or exits automated sequence mode when it
 * changes, and then clears it. A position therefore stays active only while commands keep arriving
 * every frame.
 */
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zenject;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{

    public sealed class ControllerImp : MonoBehaviour
    {
        [Inject]
        CurrentDeviceConfiguration currentDeviceConfiguration;
        [SerializeField] private IconoSystemControllerBase _siemens_controller;
        [SerializeField] private IconoSystemControllerBase _magnus_controller;
        
        private IconoSystemControllerBase _controller;

        [Inject] private IControllerWarlock _warlock;

        private BiplaneSystemPosition? _position;
        private BiplaneSystemPosition? _previousPosition;

        /// <summary>
        /// Falls back to the first controller when no configuration is injected or the table type
        /// matches neither string. "magnus" is checked last and selects the second controller.
        /// </summary>
        private void Start()
        {
            _controller = _siemens_controller;
            if (currentDeviceConfiguration != null)
            {
                if (currentDeviceConfiguration.currentTableType == "siemens")
                {
                    _controller = _siemens_controller;
                }
                if (currentDeviceConfiguration.currentTableType == "magnus") 
                { 
                    _controller = _magnus_controller;
                }
            }

        }
        private void Update()
        {
            // For example, command A in frame 1 selects A. A again in frame 2 changes nothing
            // except setting the speed floor. No command in frame 3 leaves null against A, which
            // exits the sequence.
            if (_position != _previousPosition)
            {
                if (_position.HasValue)
                {
                    // Activate a new designated position
                    _controller.SelectSystemPosition(_position.Value);   
                }
                else
                {
                    // Exit automated sequence mode
                    _controller.ExitAutomatedSequenceMode();
                }
            }
            
            // Set a higher minimum automated sequence speed whilst in automated sequence mode
            if (_position != null)
            {
                _controller.SetMinimumAutomatedSequenceSpeed(0.8f);
            }

            _previousPosition = _position;
            // Clearing here makes each received command count for one frame only.
            _position = null;
        }

        /// <summary>
        /// Subscribing here and unsubscribing in OnDisable keeps a single handler registered for
        /// each enabled period.
        /// </summary>
        private void OnEnable()
        {
            _warlock.Command += HandleCommand;
        }

        private void OnDisable()
        {
            _warlock.Command -= HandleCommand;
        }

        private void HandleCommand(BiplaneSystemPosition position)
        {
            _position = position;
        }
    }
}
