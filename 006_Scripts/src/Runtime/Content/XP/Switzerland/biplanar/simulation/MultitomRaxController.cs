/*
 * Turns on-screen button presses into per-axis speed factors for the MultitomRax system. Start
 * hooks the four unit toggles so that switching one on makes its mapping (tube, detector, table or
 * collimator) the only active one, and switching any off clears them all. Each
 * UpdateManualMovement call reads the shared operation buttons and, for the active mapping, passes
 * the inspector-configured setting to PerformManualMovement. That method writes a signed factor
 * into the matching field of _system. Factors are only set while a button is held, and
 * ClearAdditionalManualMovementInput zeroes them.
 */
using System;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation.Input;
using Zallabex.TrainingApp.UI.Simulation;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    /// <summary>
    /// Inspector-assigned detector settings, one for each button direction.
    /// UpdateManualMovementForDetector picks one per pressed button, and each setting's Movement
    /// and Inverted decide which axis it drives and with which sign.
    /// </summary>
    [Serializable]
    public class MultitomRaxDetectorControlMapping
    {
        [Header("Detector")]
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _yellowAxisPos;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _yellowAxisNeg;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _greenAxisPos;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _greenAxisNeg;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _heightpos;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _heightneg;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _rlaAxisClockwise;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _rlaAxisAntiClockwise;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _rtaAxisClockwise;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector _rtaAxisAntiClockwise;
        
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector YellowAxisPos => _yellowAxisPos;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector YellowAxisNeg => _yellowAxisNeg;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector GreenAxisPos => _greenAxisPos;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector GreenAxisNeg => _greenAxisNeg;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector HeightPos => _heightneg;
        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector HeightNeg => _heightpos;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector RLAAxisClockWise =>
            _rlaAxisClockwise;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector RLAAxisAntiClockWise =>
            _rlaAxisAntiClockwise;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector RTAAxisClockWise =>
            _rtaAxisClockwise;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector RTAAxisAntiClockWise =>
            _rtaAxisAntiClockwise;
    }
    
    /// <summary>
    /// Holds one collimator setting per axis rather than one per direction. The direction comes
    /// from the factor the caller passes, +1 or -1.
    /// </summary>
    [Serializable]
    public class MultitomRaxCollimatorControlMapping
    {
        [Header("Collimator")]
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Collimator _longitudinalAxis;
        [SerializeField] private MultitomRax_ManualSettings.MultitomRax_ManualSettings_Collimator _transversalAxis;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Collimator LongitudinalAxis =>
           _longitudinalAxis;

        internal MultitomRax_ManualSettings.MultitomRax_ManualSettings_Collimator TransversalAxis =>
            _transversalAxis;
    }

    /// <summary>
    /// Works on the serialized mapping instances below. The four private mapping fields only point
    /// at one of them or are null.
    /// </summary>
    internal sealed class MultitomRaxController : IconoSystemControllerBase
    {
        /// <summary>
        /// System hands this same object to the base controller, so both work on the same
        /// speed-factor fields.
        /// </summary>
        [SerializeField] private MultitomRaxSystem _system;

        protected override IconoSystemBase System => _system;

        [Header("General")]
        [SerializeField] private MultitomRaxTubeControlMapping _tubeMapping = new MultitomRaxTubeControlMapping();
        [SerializeField] private MultitomRaxDetectorControlMapping _detectorMapping = new MultitomRaxDetectorControlMapping();
        [SerializeField] private MultitomRaxTableControlMapping _tableMapping = new MultitomRaxTableControlMapping();
        [SerializeField] private MultitomRaxCollimatorControlMapping _collimatorMapping = new MultitomRaxCollimatorControlMapping();


        [Header("Button Managers")]
        [SerializeField] private VirtualOperationView _operationViewButtons;
        [SerializeField] private VirtualToggleManager _toggleButtons;

        [Header("Operation Area Buttons")]
        [SerializeField] private VirtualButton _counterClockwiseBAxis;
        [SerializeField] private VirtualButton _clockwiseBAxis;
        [SerializeField] private VirtualButton _counterClockwiseAAxis;
        [SerializeField] private VirtualButton _clockwiseAAxis;
        [SerializeField] private VirtualButton _smartMove;
        [SerializeField] private VirtualButton _moveLeftX;
        [SerializeField] private VirtualButton _moveRightX;
        [SerializeField] private VirtualButton _moveRightY;
        [SerializeField] private VirtualButton _moveLeftY;
        [SerializeField] private VirtualButton _moveUp;
        [SerializeField] private VirtualButton _moveDown;

        [Header("Selection Area Buttons")]
        [SerializeField] private VirtualToggle _tubeUnit;
        [SerializeField] private VirtualToggle _detectorUnit;
        [SerializeField] private VirtualToggle _patientTable;
        [SerializeField] private VirtualToggle _collimatorUnit;
        [SerializeField] private VirtualToggle _centerLock;
        [SerializeField] private VirtualToggle _sidTracking;
        [SerializeField] private VirtualToggle _parkingPosition;

        /// <summary>
        /// The active mapping. After any toggle handler runs, at most one of these four is
        /// non-null. A null field means that unit is not selected, and its UpdateManualMovement*
        /// method does nothing.
        /// </summary>
        private MultitomRaxDetectorControlMapping _detectorControlMapping;
        private MultitomRaxTubeControlMapping _tubeControlMapping;
        private MultitomRaxTableControlMapping _tableControlMapping;
        private MultitomRaxCollimatorControlMapping _collimatorControlMapping;

        /// <summary>
        /// Zeroes the detector, tube and collimator factors. PerformManualMovement writes a value
        /// only while a button is held and never writes zero on release, and nothing else in this
        /// class returns these factors to zero.
        /// </summary>
        protected override void ClearAdditionalManualMovementInput()
        {
            _system.YellowAxisDetectorSf = 0f;
            _system.GreenAxisDetectorSf = 0f;
            _system.HeightDetectorSf = 0f;
            _system.ZRotationDetectorSf = 0f;
            _system.RlaDetectorSf = 0f;
            _system.RtaDetectorSf = 0f;

            _system.YellowAxisTubeSf = 0f;
            _system.GreenAxisTubeSf = 0f;
            _system.HeightTubeSf = 0f;
            _system.BAxisTubeSf = 0f;
            _system.AAxisTubeSf = 0f;

            _system.LongitudinalAxisCollimatorSf = 0f;
            _system.TransversalAxisCollimatorSf = 0f;
        }

        protected override float GetOverrideSpeedFactor()
        {
            return 1f;
        }

        protected override bool HasManualInput()
        {
            return true;
        }

        /// <summary>
        /// Runs all four unit updates on each call. At most one mapping is non-null, so only the
        /// selected unit reacts, and a table selection reacts only to up and down.
        /// </summary>
        protected override void UpdateManualMovement()
        {
            UpdateManualMovementForTube();
            UpdateManualMovementForDetector();
            UpdateManualMovementForTable();
            UpdateManualMovementForCollimator();
        }

        /// <summary>
        /// Left/right X map to the yellow axis, right/left Y to green, and up/down to height. Each
        /// pair is an if/else-if, so when both buttons of a pair are held the first wins: with
        /// _moveLeftX and _moveRightX both down, only YellowAxisPos is applied. Every call passes
        /// +1, and any sign change comes from the setting's Inverted flag.
        /// </summary>
        private void UpdateManualMovementForTube()
        {
            if (_tubeControlMapping != null)
            {
                if (_moveLeftX.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.YellowAxisPos);
                }
                else if (_moveRightX.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.YellowAxisNeg);
                }

                if (_moveRightY.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.GreenAxisPos);
                }
                else if (_moveLeftY.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.GreenAxisNeg);
                }

                if (_moveUp.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.HeightPos);
                }
                else if (_moveDown.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.HeightNeg);
                }

                if (_clockwiseAAxis.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.AAxisClockWise);
                }
                else if (_counterClockwiseAAxis.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.AAxisAntiClockWise);
                }

                if (_clockwiseBAxis.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.BAxisClockwise);
                }
                else if (_counterClockwiseBAxis.IsPressed)
                {
                    PerformManualMovement(1f, tubeSetting: _tubeControlMapping.BAxisAntiClockwise);
                }
            }
        }

        /// <summary>
        /// One setting serves both directions of a collimator axis, so the sign is passed in.
        /// _moveLeftX gives +1 and _moveRightX gives -1 on the longitudinal axis, and Inverted may
        /// then flip it again.
        /// </summary>
        private void UpdateManualMovementForCollimator()
        {
            if (_collimatorControlMapping != null)
            {
                if (_moveLeftX.IsPressed)
                {
                    PerformManualMovement(1f, collimatorSetting: _collimatorControlMapping.LongitudinalAxis);
                }
                else if (_moveRightX.IsPressed)
                {
                    PerformManualMovement(-1f, collimatorSetting: _collimatorControlMapping.LongitudinalAxis);
                }

                if (_moveRightY.IsPressed)
                {
                    PerformManualMovement(1f, collimatorSetting: _collimatorControlMapping.TransversalAxis);
                }
                else if (_moveLeftY.IsPressed)
                {
                    PerformManualMovement(-1f, collimatorSetting: _collimatorControlMapping.TransversalAxis);
                }
            }
        }

        /// <summary>
        /// Follows the tube update button for button, except that the A and B rotation buttons
        /// drive the detector's RLA and RTA axes.
        /// </summary>
        private void UpdateManualMovementForDetector()
        {
            if (_detectorControlMapping != null)
            {
                if (_moveLeftX.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.YellowAxisPos);
                }
                else if (_moveRightX.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.YellowAxisNeg);
                }

                if (_moveRightY.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.GreenAxisPos);
                }
                else if (_moveLeftY.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.GreenAxisNeg);
                }

                if (_moveUp.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.HeightPos);
                }
                else if (_moveDown.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.HeightNeg);
                }

                if (_clockwiseAAxis.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.RLAAxisClockWise);
                }
                else if (_counterClockwiseAAxis.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.RLAAxisAntiClockWise);
                }

                if (_clockwiseBAxis.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.RTAAxisClockWise);
                }
                else if (_counterClockwiseBAxis.IsPressed)
                {
                    PerformManualMovement(1f, detectorSetting: _detectorControlMapping.RTAAxisAntiClockWise);
                }
            }
        }

        /// <summary>
        /// The table mapping has only a height axis, so only _moveUp and _moveDown are read. As
        /// elsewhere, _moveUp wins if both are held.
        /// </summary>
        private void UpdateManualMovementForTable()
        {
            if (_tableControlMapping != null)
            {
                if (_moveUp.IsPressed)
                {
                    PerformManualMovement(1f, tableSetting: _tableControlMapping.TableHeightPos);
                }
                else if (_moveDown.IsPressed)
                {
                    PerformManualMovement(1f, tableSetting: _tableControlMapping.TableHeightNeg);
                }
            }
        }

        /// <summary>
        /// Handlers are attached only when all four unit toggles are assigned. If any one is
        /// missing, none is hooked, every mapping stays null and the buttons move nothing.
        /// </summary>
        private void Start()
        {
            if (_tubeUnit != null && _detectorUnit != null && _patientTable != null && _collimatorUnit != null)
            {
                _tubeUnit.EffectsBeforeChange += CreateMappingForTube;
                _detectorUnit.EffectsBeforeChange += CreateAxisMappingForDetector;
                _patientTable.EffectsBeforeChange += CreateMappingForTable;
                _collimatorUnit.EffectsBeforeChange += CreateMappingForCollimator;
            }
        }

        /// <summary>
        /// Switching the detector on makes its mapping the only active one. Switching it off clears
        /// all four mappings, not just the detector's. So when the selection moves from one unit to
        /// another, the new unit's on event must arrive after the old unit's off event, or the new
        /// mapping is wiped.
        /// </summary>
        private void CreateAxisMappingForDetector(VirtualToggle button, bool isOn)
        {
            if (isOn)
            {
                _tableControlMapping = null;
                _detectorControlMapping = _detectorMapping;
                _tubeControlMapping = null;
                _collimatorControlMapping = null;
            }
            else
            {
                ClearAllMappings();
            }
        }

        /// <summary>
        /// Same pattern as the detector handler, activating only the tube mapping.
        /// </summary>
        private void CreateMappingForTube(VirtualToggle button, bool isOn)
        {
            if (isOn)
            {
                _tableControlMapping = null;
                _detectorControlMapping = null;
                _tubeControlMapping = _tubeMapping;
                _collimatorControlMapping = null;
            }
            else
            {
                ClearAllMappings();
            }
        }

        /// <summary>
        /// Same pattern, activating only the table mapping.
        /// </summary>
        private void CreateMappingForTable(VirtualToggle button, bool isOn)
        {
            if (isOn)
            {
                _tableControlMapping = _tableMapping;
                _detectorControlMapping = null;
                _tubeControlMapping = null;
                _collimatorControlMapping = null;
            }
            else
            {
                ClearAllMappings();
            }
        }

        /// <summary>
        /// Same pattern, activating only the collimator mapping.
        /// </summary>
        private void CreateMappingForCollimator(VirtualToggle button, bool isOn)
        {
            if (isOn)
            {
                _tableControlMapping = null;
                _detectorControlMapping = null;
                _tubeControlMapping = null;
                _collimatorControlMapping = _collimatorMapping;
            }
            else
            {
                ClearAllMappings();
            }
        }
        
        /// <summary>
        /// Applies at most one setting: the first non-null of detector, tube, table and collimator,
        /// checked in that order; with all four null it does nothing. Inverted flips the sign:
        /// factor 1 with Inverted true writes -1, and factor -1 (collimator right) with Inverted
        /// true writes +1. A Movement value with no case throws ArgumentOutOfRangeException, so
        /// every value a setting can hold has to appear in its switch.
        /// </summary>
        private void PerformManualMovement(
            float factor,
            MultitomRax_ManualSettings.MultitomRax_ManualSettings_Tube tubeSetting = null,
            MultitomRax_ManualSettings.MultitomRax_ManualSettings_Detector detectorSetting = null,
            MultitomRax_ManualSettings.MultitomRax_ManualSettings_Table tableSetting = null,
            MultitomRax_ManualSettings.MultitomRax_ManualSettings_Collimator collimatorSetting = null)
        {
            if (detectorSetting != null)
            {
                // Each branch computes its own signed factor from its setting, so two settings
                // never mix.
                var modifiedFactor = detectorSetting.Inverted ? -factor : factor;

                switch (detectorSetting.Movement)
                {
                    case MultitomRax_ToggleAxisMapping.Detector.YellowAxisDetector:
                        _system.YellowAxisDetectorSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Detector.GreenAxisDetector:
                        _system.GreenAxisDetectorSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Detector.HeightDetector:
                        _system.HeightDetectorSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Detector.RlaAxisDetector:
                        _system.RlaDetectorSf = modifiedFactor;
                        break;
                    
                    case MultitomRax_ToggleAxisMapping.Detector.RtaAxisDetector:
                        _system.RtaDetectorSf = modifiedFactor;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (tubeSetting != null)
            {
                var modifiedFactor = tubeSetting.Inverted ? -factor : factor;

                switch (tubeSetting.Movement)
                {
                    case MultitomRax_ToggleAxisMapping.Tube.YellowAxisTube:
                        _system.YellowAxisTubeSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Tube.GreenAxisTube:
                        _system.GreenAxisTubeSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Tube.HeightTube:
                        _system.HeightTubeSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Tube.AAxisTube:
                        _system.AAxisTubeSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Tube.BAxisTube:
                        _system.BAxisTubeSf = modifiedFactor;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            } else if (tableSetting != null)
            {
                var modifiedFactor = tableSetting.Inverted ? -factor : factor;

                // A table setting can only target the table height. Any other Movement throws.
                switch (tableSetting.Movement)
                {
                    case MultitomRax_ToggleAxisMapping.Table.TableHeight:
                        _system.TableHeightSpeedFactor = modifiedFactor;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            else if (collimatorSetting != null)
            {
                var modifiedFactor = collimatorSetting.Inverted ? -factor : factor;

                // Only the longitudinal and transversal collimator axes are accepted here.
                switch (collimatorSetting.Movement)
                {
                    case MultitomRax_ToggleAxisMapping.Collimator.LongitudinalAxisCollimator:
                        _system.LongitudinalAxisCollimatorSf = modifiedFactor;
                        break;
                    case MultitomRax_ToggleAxisMapping.Collimator.TransversalAxisCollimator:
                        _system.TransversalAxisCollimatorSf = modifiedFactor;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        
        /// <summary>
        /// Called by every toggle's off branch. It leaves the speed factors untouched, so stopping
        /// motion is left to ClearAdditionalManualMovementInput.
        /// </summary>
        private void ClearAllMappings()
        {
            _detectorControlMapping = null;
            _tableControlMapping = null;
            _tubeControlMapping = null;
            _collimatorControlMapping = null;
        }
    }
}
