/*
 * Drives an automated biplane positioning sequence from a touch-display page while the hold button
 * is held. Enabling the page shows the main screen, hides the interrupt screen and selects the
 * target position on the controller. Each frame the controller's minimum sequence speed follows
 * the hold button, and disabling the page resets that speed and leaves automated sequence mode.
 * Controller interrupt events swap the main screen for the interrupt screen and show the
 * table-interruption panel, which is hidden again 0.7 seconds after the interrupt ends.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Display;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;


namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller.TouchDisplay
{
    [RequireComponent(typeof(Page))]
    public sealed class AutomatedSequenceScreen : MonoBehaviour
    {
        [HeaderAttribute("References")]
        [Required, SerializeField]
        private IconoSystemControllerBase _controller;

        [Header("Settings")]
        [SerializeField]
        private BiplaneSystemPosition _targetSequence = BiplaneSystemPosition.HeadSide;

        public BiplaneSystemPosition TargetSequence => _targetSequence;

        /// <summary>
        /// Speed sent while the hold button is down; TransversalTableInterruption also uses it as
        /// the magnitude for its table correction.
        /// </summary>
        internal const float MaxTouchSpeed = 0.8f;
        
        [SerializeField]
        private VirtualButton _backToPressToHold;

        [Header("Components")]
        [Required, SerializeField]
        private VirtualButton _holdButton;
        
        [Required, SerializeField]
        private TransversalTableInterruption _interrupt;
        
        [SerializeField]
        private GameObject _interruptScreen;

        [SerializeField]
        private GameObject _mainScreen;
        private void Awake()
        {
            this._controller.TableTranslationInterruptStarted += InterruptStarted;
            this._controller.TableTranslationInterruptEnded += InterruptEnded;
            
            if (_backToPressToHold != null)
            {
                // Lets the user return from the interrupt screen to the main screen without
                // disabling the page.
                _backToPressToHold.Pressed += () =>
                {
                    if(_mainScreen != null)
                        _mainScreen.SetActive(true);
                    if(_interruptScreen != null)
                        _interruptScreen.SetActive(false);
                };
            }
        }

        private void InterruptStarted()
        {
            // Interrupt events arrive even while this page is inactive, so they are ignored unless
            // the page is visible.
            if(!this.gameObject.activeInHierarchy)
                return;
            
            _interrupt.gameObject.SetActive(true);
            
            if(_mainScreen != null)
                _mainScreen.SetActive(false);
           
            if(_interruptScreen != null)
                _interruptScreen.SetActive(true);
        }

        private async void InterruptEnded()
        {
            if(!this.gameObject.activeInHierarchy)
                return;
          
            // The panel stays up for 0.7 seconds after the interrupt ends before it is hidden, and
            // it is hidden only if the page was active when the event arrived.
            await new WaitForSeconds(.7f);
            _interrupt.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            if (_mainScreen != null)
                _mainScreen.SetActive(true);
            
            if(_interruptScreen != null)
                _interruptScreen.SetActive(false);
            
            
           
            // The position is selected again each time the page is enabled, so reopening the page
            // restarts the sequence toward the same target.
            _controller.SelectSystemPosition(_targetSequence);
        }

        private void OnDisable()
        {
            Debug.Log("EXIT");
            // Zeroing the speed first means a button still held when the page closes cannot leave
            // the sequence running.
            _controller.SetMinimumAutomatedSequenceSpeed(0);
            _controller.ExitAutomatedSequenceMode();
        }

        private void Update()
        {
            // Written every frame, so the speed drops to 0 on the first frame after release.
            _controller.SetMinimumAutomatedSequenceSpeed(_holdButton.IsPressed ? MaxTouchSpeed : 0);
        }
    }
}
