/*
 * Drives a CeilingSystem from virtual joysticks, toggles and buttons as a concrete
 * IconoSystemControllerBase. UpdateManualMovement picks a CeilingControlMapping entry for each
 * input, and the arm toggle swaps which entries the left stick reads. PerformManualMovement writes
 * the signed value into the matching system speed factor. HasManualInput and
 * GetOverrideSpeedFactor report stick state, and ClearAdditionalManualMovementInput zeroes the
 * four arm factors but not the table ones.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    internal sealed class CeilingController : IconoSystemControllerBase
    {
        [SerializeField, Header("References")] private CeilingSystem _system;
        [SerializeField, Header("General")] private CeilingControlMapping _mappings = new CeilingControlMapping();

        [Header("Left Stick Inputs")]
        [SerializeField] private VirtualJoystick _armStick;
        [SerializeField] private VirtualToggle _armToggle;

        [Header("Right Stick Inputs")]
        [SerializeField] private VirtualJoystick _armStickRight;

        [Header("Table Inputs")]
        [SerializeField] private VirtualJoystick _tableStick;
        [SerializeField] private VirtualButton _tableUp;
        [SerializeField] private VirtualButton _tableDown;
        
        /// <summary>
        /// While this is on, UpdateManualMovement does not apply the table up and down buttons.
        /// </summary>
        [SerializeField] private VirtualToggle _ArmTableLinkToggle;

        protected override IconoSystemBase System => _system;

        protected override void ClearAdditionalManualMovementInput()
        {
            _system.ArmRollCranCaudSpeedFactor = 0f;
            _system.ArmRollLaoRaoSpeedFactor = 0f;
            _system.ArmTranslateLongitudinalSpeedFactor = 0f;
            _system.ArmSwivelSpeedFactor = 0f;
        }

        /// <summary>
        /// Takes the larger vertical position of the two arm sticks, so 0.3 and -0.8 give 0.3.
        /// </summary>
        protected override float GetOverrideSpeedFactor()
            => Mathf.Max(_armStick.Position.y, _armStickRight.Position.y);

        protected override bool HasManualInput()
        {
            if (!Mathf.Approximately(_armStick.Position.x, 0f) || !Mathf.Approximately(_armStick.Position.y, 0f))
                return true;
            if (!Mathf.Approximately(_armStickRight.Position.x, 0f) || !Mathf.Approximately(_armStickRight.Position.y, 0f))
                return true;
            
            return !Mathf.Approximately(_tableStick.Position.x, 0f) || !Mathf.Approximately(_tableStick.Position.y, 0f);
        }

        /// <summary>
        /// With the arm toggle off, the left stick's X reads the ArmCranCaud entry and its Y reads
        /// ArmLaoRao; with it on, they read ArmLongitudinal and ArmSwivel. The right stick's X is
        /// applied afterwards, always through ArmLongitudinal. With the toggle on and both sticks
        /// moved sideways, the right stick's value therefore wins. The right stick's Y drives
        /// nothing here but still counts in HasManualInput and GetOverrideSpeedFactor.
        /// </summary>
        protected override void UpdateManualMovement()
        {
            var mapping = _mappings;

            PerformManualMovement(_armToggle.IsToggleOn ? mapping.ArmLongitudinal : mapping.ArmCranCaud, _armStick.Position.x);
            PerformManualMovement(_armToggle.IsToggleOn ? mapping.ArmSwivel : mapping.ArmLaoRao, _armStick.Position.y);
            PerformManualMovement(mapping.ArmLongitudinal, _armStickRight.Position.x);
            
            PerformManualMovement(mapping.TableX, _tableStick.Position.x);
            PerformManualMovement(mapping.TableY, _tableStick.Position.y);

            if (_ArmTableLinkToggle.IsToggleOn)
            {
                GameObject.FindObjectOfType<IconoCelingArm>();
                GameObject.FindObjectOfType<IconoTable>();
            }
            else 
            {
                // Up takes priority over Down, and each uses a full factor of 1 before inversion.
                if (_tableUp.IsPressed)
                {
                    PerformManualMovement(mapping.TableUp, 1f);
                }
                else if (_tableDown.IsPressed)
                {
                    PerformManualMovement(mapping.TableDown, 1f);
                }
            }
        }

        /// <summary>
        /// An inverted setting flips the sign, and a near-zero value writes nothing, so an idle
        /// axis keeps earlier writes from the same pass. None changes nothing, and unlisted values
        /// throw ArgumentOutOfRangeException.
        /// </summary>
        private void PerformManualMovement([NotNull]CeilingManualMovementSetting setting, float factor)
        {
            var adjustedFactor = setting.Inverted ? - factor : factor;

            if (Mathf.Approximately(adjustedFactor, 0f))
                return;
            
            switch (setting.Movement)
            {
                case CeilingManualMovement.ArmRollCranCaud:
                    _system.ArmRollCranCaudSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.ArmRollLaoRao:
                    _system.ArmRollLaoRaoSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.ArmRollSwivel:
                    _system.ArmSwivelSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.ArmTranslateLongitudinal:
                    _system.ArmTranslateLongitudinalSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.TableHeight:
                    _system.TableHeightSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.TableTranslateX:
                    _system.TableTranslateXSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.TableTranslateZ:
                    _system.TableTranslateZSpeedFactor = adjustedFactor;
                    break;
                case CeilingManualMovement.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
