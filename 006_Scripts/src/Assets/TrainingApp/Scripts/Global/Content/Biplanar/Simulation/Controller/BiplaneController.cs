/*
 * Turns virtual joystick, toggle and button input into speed factors on a BiplaneSystem, as a
 * concrete IconoSystemControllerBase. UpdateManualMovement picks a BiplaneManualMovementSetting
 * from the mapping for each axis and button, based on the join-arcs toggle and each stick's own
 * toggle. PerformManualMovement then writes the signed input into the system property that the
 * setting's Movement names. HasManualInput and GetOverrideSpeedFactor report stick state to the
 * base class, and ClearAdditionalManualMovementInput zeroes the arc and synced factors. Nothing in
 * this file calls these overrides.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller
{
    internal sealed class BiplaneController : IconoSystemControllerBase
    {
        [SerializeField, Header("References"), FormerlySerializedAs("device")] private BiplaneSystem _system;

        /// <summary>
        /// The initializer gives a default instance, which serialized data replaces when the
        /// component loads.
        /// </summary>
        [SerializeField, Header("General")] private BiplaneControlMapping rightStandingInputMapping = new BiplaneControlMapping();

        /// <summary>
        /// When this is on, UpdateManualMovement reads the Joined entries for both sticks instead
        /// of the separate ones.
        /// </summary>
        [Header("General Inputs")]
        [SerializeField] private VirtualToggle joinArcsToggle;

        [Header("Left Stick Inputs")]
        [SerializeField] private VirtualJoystick leftStick;
        [SerializeField] private VirtualToggle leftStickToggle;
        [SerializeField] private VirtualButton leftStickUp;
        [SerializeField] private VirtualButton leftStickDown;
        
        [Header("Right Stick Inputs")]
        [SerializeField] private VirtualJoystick rightStick;
        [SerializeField] private VirtualToggle rightStickToggle;
        [SerializeField] private VirtualButton rightStickUp;
        [SerializeField] private VirtualButton rightStickDown;

        [Header("Table Inputs")]
        [SerializeField] private VirtualJoystick tableStick;
        [SerializeField] private VirtualButton tableUp;
        [SerializeField] private VirtualButton tableDown;

        protected override IconoSystemBase System => _system;

        /// <summary>
        /// Resets the eleven arc and synced speed factors to zero and leaves the three table
        /// factors alone. PerformManualMovement never writes a zero, so in this file this is the
        /// only way those eleven factors return to rest.
        /// </summary>
        protected override void ClearAdditionalManualMovementInput()
        {
            _system.ArcASensorTranslateSpeedFactor = 0f;
            _system.ArcATranslateXSpeedFactor = 0f;
            _system.ArcATranslateZSpeedFactor = 0f;
            _system.ArcARollXSpeedFactor = 0f;
            _system.ArcARollZSpeedFactor = 0f;
            _system.ArcBRollSpeedFactor = 0f;
            _system.ArcBSensorTranslateSpeedFactor = 0f;
            _system.ArcBTranslateSpeedFactor = 0f;
            _system.ArcBYawSpeedFactor = 0f;
            _system.SyncedRotationSpeedFactor = 0f;
            _system.SyncedTranslateSpeedFactor = 0f;
        }

        /// <summary>
        /// Takes the larger of the two vertical axes. Left 0.6 and right 0.2 give 0.6, and both
        /// pushed down to -0.5 and -0.1 give -0.1. The table stick plays no part.
        /// </summary>
        protected override float GetOverrideSpeedFactor()
            => Mathf.Max(rightStick.Position.y, leftStick.Position.y);

        /// <summary>
        /// Returns true once any of the three sticks is off centre on either axis. The up and down
        /// buttons are not checked, so button presses alone report no manual input.
        /// </summary>
        protected override bool HasManualInput()
        {
            if (!Mathf.Approximately(rightStick.Position.x, 0f) || !Mathf.Approximately(rightStick.Position.y, 0f))
                return true;
            if (!Mathf.Approximately(leftStick.Position.x, 0f) || !Mathf.Approximately(leftStick.Position.y, 0f))
                return true;

            return !Mathf.Approximately(tableStick.Position.x, 0f) || !Mathf.Approximately(tableStick.Position.y, 0f);
        }

        /// <summary>
        /// Order matters because PerformManualMovement skips zero input, so when two entries map to
        /// the same Movement, the last non-zero write in the pass wins. If RightX and LeftX both
        /// map to ArcBRoll, a right stick at 0.5 with the left at rest leaves the factor at 0.5.
        /// With the left stick at -0.3, the factor becomes -0.3.
        /// </summary>
        protected override void UpdateManualMovement()
        {
            var setting = rightStandingInputMapping;
            
            if (joinArcsToggle.IsToggleOn)
            {
                PerformManualMovement(rightStickToggle.IsToggleOn ? setting.RightJoinedPressedX : setting.RightJoinedX,
                    rightStick.Position.x);
                PerformManualMovement(rightStickToggle.IsToggleOn ? setting.RightJoinedPressedY : setting.RightJoinedY,
                    rightStick.Position.y);
                PerformManualMovement(leftStickToggle.IsToggleOn ? setting.LeftJoinedPressedX : setting.LeftJoinedX,
                    leftStick.Position.x);
                PerformManualMovement(leftStickToggle.IsToggleOn ? setting.LeftJoinedPressedY : setting.LeftJoinedY,
                    leftStick.Position.y);
            }
            else
            {
                PerformManualMovement(rightStickToggle.IsToggleOn ? setting.RightPressedX : setting.RightX, rightStick.Position.x);
                PerformManualMovement(rightStickToggle.IsToggleOn ? setting.RightPressedY : setting.RightY, rightStick.Position.y);
                PerformManualMovement(leftStickToggle.IsToggleOn ? setting.LeftPressedX : setting.LeftX, leftStick.Position.x);
                PerformManualMovement(leftStickToggle.IsToggleOn ? setting.LeftPressedY : setting.LeftY, leftStick.Position.y);
            }

            // Up takes priority over Down when both are held. Each passes a full factor of 1,
            // which an inverted setting turns into -1.
            if (rightStickUp.IsPressed)
            {
                PerformManualMovement(setting.RightUp, 1f);
            }
            else if (rightStickDown.IsPressed)
            {
                PerformManualMovement(setting.RightDown, 1f);
            }

            if (leftStickUp.IsPressed)
            {
                PerformManualMovement(setting.LeftUp, 1f);
            }
            else if (leftStickDown.IsPressed)
            {
                PerformManualMovement(setting.LeftDown, 1f);
            }

            PerformManualMovement(setting.TableX, tableStick.Position.x);
            PerformManualMovement(setting.TableY, tableStick.Position.y);

            if (tableUp.IsPressed)
            {
                PerformManualMovement(setting.TableUp, 1f);
            }
            else if (tableDown.IsPressed)
            {
                PerformManualMovement(setting.TableDown, 1f);
            }
        }

        /// <summary>
        /// An inverted setting flips the sign, so a stick value of 0.7 becomes -0.7. The result is
        /// stored in the single system property that the setting's Movement names.
        /// </summary>
        private void PerformManualMovement([NotNull]BiplaneManualMovementSetting setting, float factor)
        {
            var adjustedFactor = setting.Inverted ? - factor : factor;

            // Skipping near-zero values keeps an idle axis from overwriting a factor set by
            // another input earlier in the same pass.
            if (Mathf.Approximately(adjustedFactor, 0f))
                return;
            
            switch (setting.Movement)
            {
                case BiplaneManualMovement.ArcBRoll:
                    _system.ArcBRollSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcBTranslate:
                    _system.ArcBTranslateSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcBYaw:
                    _system.ArcBYawSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcBSensorTranslate:
                    _system.ArcBSensorTranslateSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcATranslateX:
                    _system.ArcATranslateXSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcATranslateZ:
                    _system.ArcATranslateZSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcARollZ:
                    _system.ArcARollZSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcARollX:
                    _system.ArcARollXSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.ArcASensorTranslate:
                    _system.ArcASensorTranslateSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.SyncedRotation:
                    _system.SyncedRotationSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.SyncedTranslateX:
                    _system.SyncedTranslateSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.TableHeight:
                    _system.TableHeightSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.TableTranslateX:
                    _system.TableTranslateXSpeedFactor = adjustedFactor;
                    break;
                case BiplaneManualMovement.TableTranslateZ:
                    _system.TableTranslateZSpeedFactor = adjustedFactor;
                    break;
                // None leaves every factor unchanged, so an unassigned mapping entry has no
                // effect.
                case BiplaneManualMovement.None:
                    break;
                // Any Movement value not listed above raises ArgumentOutOfRangeException, so a new
                // enum member needs its own case here.
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
