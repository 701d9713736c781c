/*
 * Floor variant of the controller: it turns stick, toggle and button inputs, through a
 * FloorControlMapping, into speed factors on a FloorSystem. The base zeroes all factors each frame
 * before UpdateManualMovement, so each PerformManualMovement call only writes non-zero values.
 * When several inputs map to the same movement, the last call made in a frame wins. The y axes of
 * both arm sticks also drive a running sequence through GetOverrideSpeedFactor.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    internal sealed class FloorController : IconoSystemControllerBase
    {
        [UnityEngine.Header("References")]
        [SerializeField]
        private FloorSystem _system;

        [Header("General")]
        [SerializeField]
        private FloorControlMapping _mappings = new FloorControlMapping();

        [Header("Left Stick Inputs")]
        [SerializeField]
        private VirtualJoystick _armStick;

        [SerializeField]
        private VirtualToggle _armToggle;

        [SerializeField]
        private VirtualButton _armStickUp;
        
        [SerializeField]
        private VirtualButton _armStickDown;

        [Header("Right Stick Inputs")]
        [SerializeField]
        private VirtualJoystick _armStickRight;

        [Header("Table Inputs")]
        [SerializeField]
        private VirtualJoystick _tableStick;
        
        [SerializeField]
        private VirtualButton _tableUp;

        [SerializeField]
        private VirtualButton _tableDown;

        protected override IconoSystemBase System { get { return _system; } }

        protected override void ClearAdditionalManualMovementInput()
        {
            // Only the arm and sensor factors; the base zeroes the table factors.
            _system.SensorTranslateSpeedFactor = 0;
            _system.ArmTranslateXSpeedFactor = 0;
            _system.ArmTranslateZSpeedFactor = 0;
            _system.ArmRollXSpeedFactor = 0;
            _system.ArmRollZSpeedFactor = 0;
        }

        protected override float GetOverrideSpeedFactor()
        {
            // Example: arm stick y 0.3 and right stick y -0.8 give 0.3; with both sticks pulled
            // back the value is negative and the base raises it to its minimum.
            return Mathf.Max(_armStick.Position.y, _armStickRight.Position.y);
        }

        protected override bool HasManualInput()
        {
            // Each stick counts as active if either axis is not approximately zero; buttons and
            // the toggle are not checked, so a held button does not keep the lock left after a
            // sequence.
            if (!Mathf.Approximately(_armStick.Position.x, 0) || !Mathf.Approximately(_armStick.Position.y, 0))
            {
                return true;
            }

            if (!Mathf.Approximately(_armStickRight.Position.x, 0) || !Mathf.Approximately(_armStickRight.Position.y, 0))
            {
                return true;
            }

            if (!Mathf.Approximately(_tableStick.Position.x, 0) || !Mathf.Approximately(_tableStick.Position.y, 0))
            {
                return true;
            }

            return false;
        }

        protected override void UpdateManualMovement()
        {
            FloorControlMapping mappings = _mappings;
            
            // With the toggle on, the left stick uses the pressed mappings, which the right stick
            // always uses.
            PerformManualMovement(_armToggle.IsToggleOn ? mappings.ArmPressedX : mappings.ArmX, _armStick.Position.x);
            PerformManualMovement(_armToggle.IsToggleOn ? mappings.ArmPressedY : mappings.ArmY, _armStick.Position.y);
            PerformManualMovement(mappings.ArmPressedX, _armStickRight.Position.x);
            PerformManualMovement(mappings.ArmPressedY, _armStickRight.Position.y);
            
            // Up wins when both are held; a button applies full speed 1 and overwrites anything an
            // earlier stick wrote to the same movement.
            if (_armStickUp.IsPressed)
            {
                PerformManualMovement(mappings.ArmUp, 1);
            }
            else if (_armStickDown.IsPressed)
            {
                PerformManualMovement(mappings.ArmDown, 1);
            }

            PerformManualMovement(mappings.TableX, _tableStick.Position.x);
            PerformManualMovement(mappings.TableY, _tableStick.Position.y);
            
            if (_tableUp.IsPressed)
            {
                PerformManualMovement(mappings.TableUp, 1);
            }
            else if (_tableDown.IsPressed)
            {
                PerformManualMovement(mappings.TableDown, 1);
            }
        }

        /// <summary>
        /// Negates the factor when the setting is inverted, then writes it to the single speed
        /// factor the setting names.
        /// </summary>
        private void PerformManualMovement([NotNull] FloorManualMovementSetting setting, float factor)
        {
            float f = setting.Inverted ? -factor : factor;
            
            // Skipping zero keeps an input at rest from wiping a value that another input set
            // earlier in the same frame.
            if (Mathf.Approximately(f, 0))
            {
                return;
            }
            
            switch (setting.Movement)
            {
                case FloorManualMovement.ArmTranslateX:
                    _system.ArmTranslateXSpeedFactor = f;
                    break;
                case FloorManualMovement.ArmTranslateZ:
                    _system.ArmTranslateZSpeedFactor = f;
                    break;
                case FloorManualMovement.ArmRollZ:
                    _system.ArmRollZSpeedFactor = f;
                    break;
                case FloorManualMovement.ArmRollX:
                    _system.ArmRollXSpeedFactor = f;
                    break;
                case FloorManualMovement.ArmSensorTranslate:
                    _system.SensorTranslateSpeedFactor = f;
                    break;
                case FloorManualMovement.TableHeight:
                    _system.TableHeightSpeedFactor = f;
                    break;
                case FloorManualMovement.TableTranslateX:
                    _system.TableTranslateXSpeedFactor = f;
                    break;
                case FloorManualMovement.TableTranslateZ:
                    _system.TableTranslateZSpeedFactor = f;
                    break;
                // None leaves every factor unchanged; a value not listed here throws.
                case FloorManualMovement.None:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
