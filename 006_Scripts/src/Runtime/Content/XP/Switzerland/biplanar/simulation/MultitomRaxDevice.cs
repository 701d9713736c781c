/*
 * Animated device that moves the MultitomRax detector, tube and collimator axes from speed factors
 * held in internal fields. Other code writes the *Sf fields. Each SetAxesInput call forwards each
 * joystick axis's factor only if that axis allows joystick movement for it, and drives the
 * collimator as two mirrored axis pairs. It offers one automated sequence, for Home, which the
 * nested generator builds from an AxisClip on the detector's green axis, while
 * CanPlaySequenceInCurrentState refuses every sequence.
 */
using System.Collections.Generic;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Sequence;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    internal sealed class MultitomRaxDevice : AnimatedAxesDevice<BiplaneSystemPosition>
    {
        /// <summary>
        /// FormerlySerializedAs lets Unity load values saved under the old field name
        /// currentPosition into this field.
        /// </summary>
        [FormerlySerializedAs("currentPosition")] [Header("General")] [SerializeField]
        private BiplaneSystemPosition _currentPosition = BiplaneSystemPosition.Home;

        [Header("Detector Axis")] [SerializeField]
        private TranslationAxis YellowAxis_Detector;

        //z-Axis
        [SerializeField] private TranslationAxis GreenAxis_Detector;

        //x-Axis
        [SerializeField] private TranslationAxis Height_Detector;

        //y-Axis
        [SerializeField] private RotationAxis RLAAxis_Detector;

        //Z-Rotation
        [SerializeField] private RotationAxis RTA_Axis; //Part of Z-Rotation

        [Header("Tube Axis")] [SerializeField] private TranslationAxis YellowAxis_Tube; //z-Axis
        [SerializeField] private TranslationAxis GreenAxis_Tube;

        //x-Axis
        [SerializeField] private TranslationAxis Height_Tube;

        //y-Axis
        [SerializeField] private RotationAxis BAxis_Tube;

        //z-Rotation
        [SerializeField] private RotationAxis AAxis_Tube; //Part from z-axis Rotation

        /// <summary>
        /// Each collimator axis is a Pos/Neg pair of translation axes. SetAxesInput gives the two
        /// halves of a pair factors of equal size and opposite sign.
        /// </summary>
        [Header("Collimator Axis")] [SerializeField]
        private TranslationAxis LongitudinalAxis_CollimatorPos;

        [SerializeField] private TranslationAxis LongitudinalAxis_CollimatorNeg;
        [SerializeField] private TranslationAxis TransversalAxis_CollimatorPos;
        [SerializeField] private TranslationAxis TransversalAxis_CollimatorNeg;

        #region Setter

        /// <summary>
        /// Speed factors written from outside the class and read in SetAxesInput. Each keeps its
        /// value until something overwrites it.
        /// </summary>
        internal float YellowAxisDetectorSf; //z-Axis
        internal float GreenAxisDetectorSf; //x-Axis
        internal float HeightDetectorSf; //y-Axis
        internal float ZRotationDetectorSf; //z-Axis
        internal float RlaDetectorSf; //RLA-Rotation
        internal float CombineDetectorSf; //z-Rotation
        internal float RtaDetectorSf; //RTA-Rotation

        internal float YellowAxisTubeSf; //-Z-Axis
        internal float GreenAxisTubeSf; //x-Axis
        internal float HeightTubeSf; //y-Axis
        internal float BAxisTubeSF; //z-Rotation
        internal float CombineTubeSf; //AC-Rotation
        internal float AAxisTubeSF; //AR-Rotation

        internal float LongitudinalAxisCollimatorSf;
        internal float TransversalAxisCollimatorSf;

        #endregion

        internal override bool AllAxesStopped => false;

        protected override bool HasManualInput => true;

        /// <summary>
        /// Returns false for every position, Home included.
        /// </summary>
        protected override bool CanPlaySequenceInCurrentState(BiplaneSystemPosition sequence)
        {
            return false;
        }

        /// <summary>
        /// Yields exactly one sequence, keyed to Home, and creates a new generator each time the
        /// sequence list is enumerated.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences()
        {
            var sequencesGen = new AutomaticSequenceGenerator(this);

            yield return new SystemPositionSequence<BiplaneSystemPosition>(
                BiplaneSystemPosition.Home, sequencesGen.CreatePatientTransferSequence());
        }

        #region Manual Movement

        /// <summary>
        /// Each of the ten joystick axes gets its factor only when IsJoystickMovementAllowed
        /// accepts that value. Otherwise SetRelativeTargetSpeedFactor is not called for that axis
        /// on this pass.
        /// </summary>
        protected override void SetAxesInput()
        {
            if (YellowAxis_Detector.IsJoystickMovementAllowed(YellowAxisDetectorSf))
            {
                YellowAxis_Detector.SetRelativeTargetSpeedFactor(YellowAxisDetectorSf);
            }

            if (GreenAxis_Detector.IsJoystickMovementAllowed(GreenAxisDetectorSf))
            {
                GreenAxis_Detector.SetRelativeTargetSpeedFactor(GreenAxisDetectorSf);
            }

            if (Height_Detector.IsJoystickMovementAllowed(HeightDetectorSf))
            {
                Height_Detector.SetRelativeTargetSpeedFactor(HeightDetectorSf);
            }

            if (RLAAxis_Detector.IsJoystickMovementAllowed(RlaDetectorSf))
            {
                RLAAxis_Detector.SetRelativeTargetSpeedFactor(RlaDetectorSf);
            }

            if (RTA_Axis.IsJoystickMovementAllowed(RtaDetectorSf))
            {
                RTA_Axis.SetRelativeTargetSpeedFactor(RtaDetectorSf);
            }

            if (YellowAxis_Tube.IsJoystickMovementAllowed(YellowAxisTubeSf))
            {
                YellowAxis_Tube.SetRelativeTargetSpeedFactor(YellowAxisTubeSf);
            }

            if (GreenAxis_Tube.IsJoystickMovementAllowed(GreenAxisTubeSf))
            {
                GreenAxis_Tube.SetRelativeTargetSpeedFactor(GreenAxisTubeSf);
            }

            if (Height_Tube.IsJoystickMovementAllowed(HeightTubeSf))
            {
                Height_Tube.SetRelativeTargetSpeedFactor(HeightTubeSf);
            }

            if (BAxis_Tube.IsJoystickMovementAllowed(BAxisTubeSF))
            {
                BAxis_Tube.SetRelativeTargetSpeedFactor(BAxisTubeSF);
            }

            if (AAxis_Tube.IsJoystickMovementAllowed(AAxisTubeSF))
            {
                AAxis_Tube.SetRelativeTargetSpeedFactor(AAxisTubeSF);
            }

            // The collimator axes skip the check and are always set. A
            // LongitudinalAxisCollimatorSf of 0.5 gives Pos +0.5 and Neg -0.5, and 0 sets both to
            // 0.
            LongitudinalAxis_CollimatorPos.SetRelativeTargetSpeedFactor(LongitudinalAxisCollimatorSf);
            LongitudinalAxis_CollimatorNeg.SetRelativeTargetSpeedFactor(-LongitudinalAxisCollimatorSf);
            TransversalAxis_CollimatorPos.SetRelativeTargetSpeedFactor(TransversalAxisCollimatorSf);
            TransversalAxis_CollimatorNeg.SetRelativeTargetSpeedFactor(-TransversalAxisCollimatorSf);
        }

        #endregion

        /// <summary>
        /// These overrides only forward to the base implementation.
        /// </summary>
        protected override void OnCompletedCurrentSequence()
        {
            base.OnCompletedCurrentSequence();
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();
        }

        protected override void OnResetPosition()
        {
            base.OnResetPosition();
        }

        protected override void OnStoppedCurrentSequence()
        {
            base.OnStoppedCurrentSequence();
        }

        protected override void Update()
        {
            base.Update();
        }

        /// <summary>
        /// Because it is nested, it can read the device's private axis fields directly. It keeps
        /// the device it was built for.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            private readonly MultitomRaxDevice _device;

            internal AutomaticSequenceGenerator([NotNull] MultitomRaxDevice device)
            {
                _device = device;
            }

            /// <summary>
            /// Returns the parallel collection, which holds a single AxisClip for the detector's
            /// green axis, created with 0.5.
            /// </summary>
            internal IClip CreatePatientTransferSequence()
            {
                var parallelClipCollection = new ParallelClipCollection();
                parallelClipCollection.JoinClip(
                    new AxisClip(_device.GreenAxis_Detector, 0.5f));
                var clipCollection = new SequentialClipCollection();
                clipCollection.AppendClip(parallelClipCollection);
                return parallelClipCollection;
            }
        }
    }
}
