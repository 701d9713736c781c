/*
 * Pheno variant of the controller: it turns sticks, buttons and two toggles, through a
 * PhenoControlMapping, into speed factors on a PhenoSystem, including vertical arm travel and
 * swivel. As in the Floor variant, the base zeroes the factors each frame, and
 * PerformManualMovement writes only non-zero values, so later calls win for the same movement.
 * With the link toggle on, the table buttons move the table and the arm together, and neither
 * moves once either one reaches a height limit. With the toggle off, those buttons move only the
 * table.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    internal sealed class PhenoController : IconoSystemControllerBase
    {
        [UnityEngine.Header("References")]
        [SerializeField]
        private PhenoSystem _system;

        [Header("General")]
        [SerializeField]
        private PhenoControlMapping _mappings = new PhenoControlMapping();

        [Header("Left Stick Inputs")]
        [SerializeField]
        private VirtualJoystick _armStick;

        [UnityEngine.SerializeField]
        private VirtualToggle _armToggle;

        [UnityEngine.SerializeField]
        private VirtualButton _armStickUp;
        
        [UnityEngine.SerializeField]
        private VirtualButton _armStickDown;

        [Header("Right Stick Inputs")]
        [SerializeField]
        private VirtualJoystick _armStickRight;

        /// <summary>
        /// These right-hand buttons drive ArmUp and ArmDown in this controller.
        /// </summary>
        [SerializeField]
        private VirtualButton _armUpRight;

        [SerializeField]
        private VirtualButton _armDownRight;

        [Header("Table Inputs")]
        [SerializeField]
        private VirtualJoystick _tableStick;
        
        [SerializeField]
        private VirtualButton _tableUp;
        
        [SerializeField]
        private VirtualButton _tableDown;

        /// <summary>
        /// When on, the table buttons also apply the matching arm up or down setting, guarded by
        /// both height limits.
        /// </summary>
        [SerializeField]
        private VirtualToggle _ArmTableLinkToggle;

        protected override IconoSystemBase System { get { return _system; } }

        protected override void ClearAdditionalManualMovementInput()
        {
            // Also zeroes the arm Y and swivel factors, which the Floor variant lacks.
            _system.SensorTranslateSpeedFactor = 0;
            _system.ArmTranslateXSpeedFactor = 0;
            _system.ArmTranslateZSpeedFactor = 0;
            _system.ArmTranslateYSpeedFactor = 0;
            _system.ArmRollXSpeedFactor = 0;
            _system.ArmRollZSpeedFactor = 0;
            _system.ArmSwivelSpeedFactor = 0;
        }

        protected override float GetOverrideSpeedFactor()
        {
            // Same rule as the Floor variant: the larger y of the two arm sticks sets the sequence
            // speed.
            return Mathf.Max(_armStick.Position.y, _armStickRight.Position.y);
        }

        protected override bool HasManualInput()
        {
            // Buttons and toggles are ignored here, so only the sticks hold the lock left after a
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
            PhenoControlMapping mappings = _mappings;
            
            PerformManualMovement(_armToggle.IsToggleOn ? mappings.ArmPressedX : mappings.ArmX, _armStick.Position.x);
            // With the toggle on, left stick y swivels the arm, while the right stick keeps the
            // pressed y mapping.
            PerformManualMovement(_armToggle.IsToggleOn ? mappings.Swivel : mappings.ArmY, _armStick.Position.y);
            PerformManualMovement(mappings.ArmPressedX, _armStickRight.Position.x);
            PerformManualMovement(mappings.ArmPressedY, _armStickRight.Position.y);
            
            // Up wins when both are held.
            if (_armUpRight.IsPressed)
            {
                PerformManualMovement(mappings.ArmUp, 1);
            }
            else if (_armDownRight.IsPressed)
            {
                PerformManualMovement(mappings.ArmDown, 1);
            }
            
            PerformManualMovement(mappings.TableX, _tableStick.Position.x);
            PerformManualMovement(mappings.TableY, _tableStick.Position.y);
            
            if (_ArmTableLinkToggle.IsToggleOn)
            {
                // Looked up on every frame the link is on; each call returns the first active
                // instance found in the scene.
                IconoPhenoArm phenoArm = FindObjectOfType<IconoPhenoArm>();
                IconoTable table = FindObjectOfType<IconoTable>();

                if(table != null && phenoArm != null)
                {

                    if (_tableUp.IsPressed)
                    {
                        // Both must be below their upper limits, or neither moves, which keeps
                        // table and arm in step. Example: table at its limit and arm not; pressing
                        // up moves nothing.
                        if (!table.IsUpperHeightLimitReached() && !phenoArm.IsYUpperLimitReached())
                        {                        
                            PerformManualMovement(mappings.TableUp, 1);
                            PerformManualMovement(mappings.ArmUp, 1);
                        }

                    }
                    else if (_tableDown.IsPressed)
                    {
                        // Same rule for the lower limits when moving down.
                        if (!table.IsLowerHeightLimitReached() && !phenoArm.IsYLowerLimitReached())
                        {
                            PerformManualMovement(mappings.TableDown, 1);
                            PerformManualMovement(mappings.ArmDown, 1);
                        }

                    }
                }
                else
                {
                    // With either object missing, the linked buttons move nothing and only log.
                    Debug.Log("Table or Pheno Arm object is EMPTY");                
                }


            }
            else
            {
                // Unlinked: the table moves alone, with up taking priority.
                if (_tableUp.IsPressed)
                {
                    PerformManualMovement(mappings.TableUp, 1);
                }
                else if (_tableDown.IsPressed)
                {
                    PerformManualMovement(mappings.TableDown, 1);                
                }
            }
            
        }

        /// <summary>
        /// Same steps as the Floor variant, with extra cases for ArmTranslateY and Swivel.
        /// </summary>
        private void PerformManualMovement([NotNull] PhenoManualMovementSetting setting, float factor)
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
                case PhenoManualMovement.ArmTranslateX:
                    _system.ArmTranslateXSpeedFactor = f;
                    break;
                case PhenoManualMovement.ArmTranslateZ:
                    _system.ArmTranslateZSpeedFactor = f;
                    break;
                case PhenoManualMovement.ArmTranslateY:
                    _system.ArmTranslateYSpeedFactor = f;
                    break;
                case PhenoManualMovement.ArmRollZ:
                    _system.ArmRollZSpeedFactor = f;
                    break;
                case PhenoManualMovement.ArmRollX:
                    _system.ArmRollXSpeedFactor = f;
                    break;
                case PhenoManualMovement.Swivel:
                    _system.ArmSwivelSpeedFactor = f;
                    break;
                case PhenoManualMovement.ArmSensorTranslate:
                    _system.SensorTranslateSpeedFactor = f;
                    break;
                case PhenoManualMovement.TableHeight:
                    _system.TableHeightSpeedFactor = f;
                    break;
                case PhenoManualMovement.TableTranslateX:
                    _system.TableTranslateXSpeedFactor = f;
                    break;
                case PhenoManualMovement.TableTranslateZ:
                    _system.TableTranslateZSpeedFactor = f;
                    break;
                // None leaves every factor unchanged; a value not listed here throws.
                case PhenoManualMovement.None:
                    return;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
