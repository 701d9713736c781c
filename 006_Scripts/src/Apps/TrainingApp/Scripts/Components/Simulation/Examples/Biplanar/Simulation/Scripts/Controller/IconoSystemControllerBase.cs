/*
 * Drives a system each frame from either an automated position sequence or manual inputs supplied
 * by a derived controller. Update runs the sequence step first. It then zeroes the table speed
 * factors plus whatever the subclass clears, and only then lets the subclass write fresh manual
 * speeds, so a speed lasts only while its input keeps setting it every frame. SelectSystemPosition
 * enters sequence mode, and the system's ClipCompleted event, an idle timeout or
 * ExitAutomatedSequenceMode leaves it. After the mode ends, manual movement stays blocked until
 * every stick is back at rest. While no sequence is selected, the home button plays a home
 * sequence only as long as it is held.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Domain;
using Zallabex.TrainingApp.UI.Components;
using Zallabex.TrainingApp.Simulation.Input;
using Zallabex.TrainingApp.Simulation.Display;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    internal abstract class IconoSystemControllerBase : MonoBehaviour, ISystemController<BiplaneSystemPosition>
    {
        /// <summary>
        /// Seconds a sequence may run with zero override speed and no interruption before
        /// UpdateAutomatedSequences ends the mode.
        /// </summary>
        private const float MaxAutomatedSequenceIdleTime = 30;

        /// <summary>
        /// Position replayed every frame while in sequence mode; OnAutomatedSequenceCompleted also
        /// reads it, after the mode has ended, to decide how to finish.
        /// </summary>
        private BiplaneSystemPosition _currentSelectedSequence;
        private bool _isInSequenceMode;
        /// <summary>
        /// Time.time of the last frame with a positive override speed or an interruption; the idle
        /// timeout is measured from this value.
        /// </summary>
        private float _lastAutomatedSequenceInput;
        /// <summary>
        /// When set, the end of a sequence leaves the touch screen page open; SelectSystemPosition
        /// and ExitAutomatedSequenceMode clear it.
        /// </summary>
        private bool _lockAutomatedMenuSwitching;
        /// <summary>
        /// Set on every frame in sequence mode. Once the mode ends, Update skips manual movement
        /// until HasManualInput reports all sticks at rest, so a stick still pushed from driving
        /// the sequence does not move the system right away.
        /// </summary>
        private bool _lockUntilNoInput;
        /// <summary>
        /// Lower bound on the speed given to the sequence. With a positive value the sequence
        /// advances with the sticks at rest, and the idle timeout never fires because the speed
        /// stays above zero.
        /// </summary>
        private float _minimumAutomatedSequenceSpeed;

        /// <summary>
        /// Optional; shown only when a PatientTransfer sequence completes.
        /// </summary>
        [UnityEngine.SerializeField]
        private DialogBase _dialog;

        [FormerlySerializedAs("homeBtn")]
        [UnityEngine.Header("System Position Inputs")]
        [SerializeField]
        private VirtualButton _homeButton;

        [FormerlySerializedAs("touchScreen")]
        [SerializeField]
        private PageNavigation _touchScreen;
        
        /// <summary>
        /// For the three head-side positions, the first ClipCompleted only clears this flag and the
        /// second ends the mode, so these sequences need two completed clips; SelectSystemPosition
        /// resets it.
        /// </summary>
        private bool biplaneSequenceCheck = true;

        /// <summary>
        /// Tested through its implicit bool conversion, so while it is unassigned, Update, Awake
        /// and the event accessors do nothing with it.
        /// </summary>
        [NotNull]
        protected abstract IconoSystemBase System { get; }

        /// <summary>
        /// Zeroes the subclass's own speed factors; runs every frame before UpdateManualMovement.
        /// </summary>
        protected abstract void ClearAdditionalManualMovementInput();

        /// <summary>
        /// Speed for the running sequence; the base raises it to at least the minimum speed, and
        /// zero counts toward the idle timeout.
        /// </summary>
        protected abstract float GetOverrideSpeedFactor();

        /// <summary>
        /// True while any manual input is away from rest; used only to release the lock left after
        /// a sequence.
        /// </summary>
        protected abstract bool HasManualInput();

        /// <summary>
        /// Writes this frame's manual speed factors, starting from the zeroes set just before it.
        /// </summary>
        protected abstract void UpdateManualMovement();

        /// <summary>
        /// Forwards subscriptions to the system's event; with no System, add and remove do nothing,
        /// so a handler added then is never attached.
        /// </summary>
        internal event Action TableTranslationInterruptEnded
        {
            add
            {
                if (System)
                {
                    System.TableTranslationInterruptEnded += value;
                }
            }
            remove
            {
                if (System)
                {
                    System.TableTranslationInterruptEnded -= value;
                }
            }
        }

        internal event Action TableTranslationInterruptStarted
        {
            add
            {
                if (System)
                {
                    System.TableTranslationInterruptStarted += value;
                }
            }
            remove
            {
                if (System)
                {
                    System.TableTranslationInterruptStarted -= value;
                }
            }
        }

        /// <summary>
        ///     Use this method to exit the automated sequence mode after automated movement has ended.
        /// </summary>
        public void ExitAutomatedSequenceMode()
        {
            // Clearing the flag makes the next Update take the home-button branch instead of
            // replaying the sequence.
            _isInSequenceMode = false;
            _lockAutomatedMenuSwitching = false;
            
            if (System)
            {
                System.StopAutomatedSequence();
            }
        }

        /// <summary>
        /// Use this method to lock automated sequences.
        /// </summary>
        public void LockAutomatedMenuSwitching()
        {
            // Lasts only until the current sequence ends or another is selected, because both
            // paths clear the flag.
            _lockAutomatedMenuSwitching = true;
        }

        public void SelectSystemPosition(BiplaneSystemPosition position)
        {
            // The sequence starts playing on the next Update; stamping Time.time gives the full
            // idle window from the moment of selection.
            _isInSequenceMode = true;
            _currentSelectedSequence = position;
            _lastAutomatedSequenceInput = Time.time;
            _lockAutomatedMenuSwitching = false;
            biplaneSequenceCheck = true;
        }

        internal void SetMinimumAutomatedSequenceSpeed(float speed)
        {
            _minimumAutomatedSequenceSpeed = speed;
        }

        private void Awake()
        {
            // System must already be assigned here, or completion of a clip never reaches this
            // controller.
            if (System)
            {
                System.ClipCompleted += OnAutomatedSequenceCompleted;
            }

            if (_isInSequenceMode)
            {
                ExitAutomatedSequenceMode();
            }
        }

        private void ClearManualMovementInput()
        {
            // Only the table factors are shared by all systems; the subclass zeroes the rest.
            if (System)
            {
                System.TableHeightSpeedFactor = 0;
                System.TableTranslateXSpeedFactor = 0;
                System.TableTranslateZSpeedFactor = 0;
            }

            ClearAdditionalManualMovementInput();
        }
        
        private void OnAutomatedSequenceCompleted()
        {
            // Returning outside sequence mode means clips played by the home button never close
            // pages or show the dialog.
            if (!_isInSequenceMode)
            {
                return;
            }
            
            if (!_lockAutomatedMenuSwitching)
            {
                // Runs at every clip end unless locked, including the first of the two head-side
                // clips.
                _touchScreen.CloseCurrentPage();
            
            }


            // Example: select HeadSide; the first completion sets the flag to false and the mode
            // continues, and the second exits and sets it back to true.
            if (_currentSelectedSequence == BiplaneSystemPosition.HeadSideBiplane || _currentSelectedSequence == BiplaneSystemPosition.PlaneAHeadSide || _currentSelectedSequence == BiplaneSystemPosition.HeadSide)
            {
                if (biplaneSequenceCheck)
                {
                    biplaneSequenceCheck = false;
                }
                else
                {
                    ExitAutomatedSequenceMode();
                    biplaneSequenceCheck = true;
                }
            }
            else
            {
                ExitAutomatedSequenceMode();
            }
            // The stored position is still readable after ExitAutomatedSequenceMode, which does
            // not reset it, so this check works whichever branch ran above.
            if (_currentSelectedSequence == BiplaneSystemPosition.PatientTransfer)
            {
                if(_dialog != null)
                {
                    _dialog.Show();
                }
            }
        }

        private void Update()
        {
            if (!System)
            {
                return;
            }
            
            // Zeroing sits between the sequence step and manual input, so each frame's manual
            // speeds start from zero.
            UpdateAutomatedSequences();
            ClearManualMovementInput();

            // The lock applies only outside sequence mode; during a sequence, manual movement
            // still runs alongside it. The frame that releases the lock still skips movement.
            if (_lockUntilNoInput && !_isInSequenceMode)
            {
                if (!_isInSequenceMode && _lockUntilNoInput && !HasManualInput())
                {
                    _lockUntilNoInput = false;
                }
            }
            else
            {
                UpdateManualMovement();
            }
        }

        private void UpdateAutomatedSequences()
        {
            IconoSystemBase system = System;

            // Replays the selected position every frame at the current override speed, so a change
            // of stick position takes effect on the next frame.
            if (_isInSequenceMode)
            {
                // Automated sequences supercede all moving inputs
                float overrideSpeed = Mathf.Max(GetOverrideSpeedFactor(), _minimumAutomatedSequenceSpeed);

                system.PlayAutomatedSequence(_currentSelectedSequence);
                system.SetAutomatedSequenceSpeed(overrideSpeed);

                _lockUntilNoInput = true;

                // Example: stick y 0.4 with minimum 0 gives 0.4 and refreshes the timestamp; stick
                // y -0.5 gives max(-0.5, 0) = 0, and after 30 s without an interruption the mode
                // ends.
                if (overrideSpeed > 0)
                {
                    _lastAutomatedSequenceInput = Time.time;
                }
                else if (system.IsInterrupted)
                {
                    _lastAutomatedSequenceInput = Time.time;
                }
                else if (Mathf.Approximately(overrideSpeed, 0) && (Time.time - _lastAutomatedSequenceInput) > MaxAutomatedSequenceIdleTime)
                {
                    // The page closes only when not locked; the mode ends in either case.
                    if (!_lockAutomatedMenuSwitching)
                    {
                        _touchScreen.CloseCurrentPage();
                        ExitAutomatedSequenceMode();
                    }

                    ExitAutomatedSequenceMode();
                }
            }
            else //Hold to HOME function implementation
            {
                if (_homeButton != null && _homeButton.IsPressed)
                {
                    // A PhenoSystem is sent to ReturnToHome and any other system to Home, always
                    // at speed 1 while the button is held.
                    if (system.GetType() == typeof(PhenoSystem))
                    {
                        system.PlayAutomatedSequence(BiplaneSystemPosition.ReturnToHome);
                    }
                    else
                        system.PlayAutomatedSequence(BiplaneSystemPosition.Home);
                    
                    system.SetAutomatedSequenceSpeed(1);
                    
                }
                else if (_homeButton != null && !_homeButton.IsPressed && system.IsPlayingAutomatedSequence)
                { 
                    if(system.TargetSystemPosition == BiplaneSystemPosition.Home || system.TargetSystemPosition == BiplaneSystemPosition.ReturnToHome)
                        system.StopAutomatedSequence();
                }
            }
        }
    }
}
