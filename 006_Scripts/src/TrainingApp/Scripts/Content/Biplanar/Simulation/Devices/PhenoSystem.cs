/*
 * Extends the Iconos biplane system base with the Pheno arm, which OnInitialize finds in the scene
 * and initializes with the clip scheduler. Arm speed factors count toward HasManualInput and are
 * copied onto the arm after the base input step. AllAxesStopped requires both the arm and the base
 * to be stopped. A nested generator builds each automated system position by chaining arm clips,
 * table clips and a table-adjustment callback into sequential collections. Interruptions are
 * forwarded to the arm.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Sequence;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
    internal sealed class PhenoSystem : IconoSystemBase
    {
        /// <summary>
        /// Null until OnInitialize runs. AllAxesStopped, SetAxesInput, InterruptDeviceSequences and
        /// the generator constructor all use it, so initialization must come first.
        /// </summary>
        private IconoPhenoArm _phenoArm;
        /// <summary>
        /// Set from outside; SetAxesInput writes this value to the arm's RollXZSpeedFactor.
        /// </summary>
        internal float ArmRollXSpeedFactor
        {
            get; set;
        }
        internal float ArmRollZSpeedFactor { get; set; }
        internal float ArmSwivelSpeedFactor { get; set; }
        internal float ArmTranslateXSpeedFactor { get; set; }
        internal float ArmTranslateYSpeedFactor { get; set; }
        internal float ArmTranslateZSpeedFactor { get; set; }
        internal float SensorTranslateSpeedFactor { get; set; }
        internal override bool AllAxesStopped => _phenoArm.AllAxesStopped &&
                                                 base.AllAxesStopped;
        /// <summary>
        /// Any approximately non-zero arm or sensor factor, or manual input reported by the base,
        /// counts as manual input.
        /// </summary>
        protected override bool HasManualInput =>
            base.HasManualInput ||
            !Mathf.Approximately(ArmTranslateXSpeedFactor, 0) ||
            !Mathf.Approximately(ArmTranslateZSpeedFactor, 0) ||
            !Mathf.Approximately(ArmTranslateYSpeedFactor, 0) ||
            !Mathf.Approximately(ArmRollZSpeedFactor, 0) ||
            !Mathf.Approximately(ArmRollXSpeedFactor, 0) ||
            !Mathf.Approximately(ArmSwivelSpeedFactor, 0) ||
            !Mathf.Approximately(SensorTranslateSpeedFactor, 0);

        protected override void OnInitialize(ClipScheduler scheduler)
        {
            // If the scene holds no IconoPhenoArm, FindObjectOfType returns null and the following
            // Initialize call throws.
            _phenoArm = FindObjectOfType<IconoPhenoArm>();
            _phenoArm.Initialize(scheduler);
        }

        protected override void SetAxesInput()
        {
            // Base input is applied first, then the arm factors are copied onto the arm.
            base.SetAxesInput();
            _phenoArm.RollZSpeedFactor = ArmRollZSpeedFactor;
            _phenoArm.RollXZSpeedFactor = ArmRollXSpeedFactor;
            _phenoArm.RollSwivelSpeedFactor = ArmSwivelSpeedFactor;
            _phenoArm.TranslateXSpeedFactor = ArmTranslateXSpeedFactor;
            _phenoArm.TranslateZSpeedFactor = ArmTranslateZSpeedFactor;
            _phenoArm.TranslateYSpeedFactor = ArmTranslateYSpeedFactor;
        }

        /// <summary>
        /// Being an iterator, this creates the generator only when enumeration starts.
        /// adjustTableInterruption becomes the callback that the left-side and head-side sequences
        /// add after table height recentering.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences(IconoTable table, Action adjustTableInterruption)
        {
            var generator = new AutomaticSequenceGenerator(_phenoArm, table, transform, adjustTableInterruption);
            
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Home, generator.CreateHomePositionAnimation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.LeftSide, generator.CreateLeftSideAnimation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.HeadSide, generator.CreateHeadSideAnimation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.PatientTransfer, generator.CreatePatientTransferAnimation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.ReturnToHome, generator.ReturnToHomeSequence());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Rao100ToLao100, generator.CreateRao100ToLao100Animation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Lao100ToRao100, generator.CreateLao100ToRao100Animation());
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.LAO90Degrees, generator.CreateLAO90DegreesAnimation());
        }

        /// <summary>
        /// Only the arm receives the interrupt coroutine; the table is not addressed here.
        /// </summary>
        protected override void InterruptDeviceSequences(IEnumerator interruptCoroutine)
        {
            _phenoArm.InterruptSequence(interruptCoroutine);
        }

        /// <summary>
        /// Builds the clip tree for each system position from arm and table device positions,
        /// holding only the four references it is given.
        /// </summary>
        private sealed class AutomaticSequenceGenerator
        {
            [NotNull]
            private readonly IconoPhenoArm _phenoArm;

            [NotNull]
            private readonly IconoTable _table;

            [NotNull]
            private readonly Transform _transform;

            [NotNull]
            private readonly Action _checkRequiredTableAdjustments;


            /// <summary>
            /// Each argument is checked in parameter order, and an ArgumentNullException names the
            /// first null one.
            /// </summary>
            internal AutomaticSequenceGenerator([NotNull] IconoPhenoArm phenoArm, [NotNull] IconoTable table, [NotNull] Transform transform, [NotNull] Action checkRequiredTableAdjustments)
            {
                if (phenoArm == null)
                    throw new ArgumentNullException(nameof(phenoArm));
                _phenoArm = phenoArm;
                if (table == null)
                    throw new ArgumentNullException(nameof(table));
                _table = table;
                if (transform == null)
                    throw new ArgumentNullException(nameof(transform));
                _transform = transform;
                _checkRequiredTableAdjustments = checkRequiredTableAdjustments ?? throw new ArgumentNullException(nameof(checkRequiredTableAdjustments));
            }
            
            [NotNull]
            internal IClip CreateHomePositionAnimation()
            {
                return new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.RecenterRotation);
            }

            /// <summary>
            /// Appended in this order: table X recentering, table height recentering, the
            /// adjustment callback, then the arm's left-side move, so the table steps and the
            /// callback come before the arm moves.
            /// </summary>
            [NotNull]
            internal IClip CreateLeftSideAnimation()
            {
                var sequence = new SequentialClipCollection();
                sequence.AppendClip(new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterSagittalPosition));
                sequence.AppendClip(new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);
                var moveClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.LeftSide);
                sequence.AppendClip(moveClip);
                
                return sequence;
            }

            /// <summary>
            /// Here the arm goes first, recentering its rotation and then moving to the head side;
            /// table height recentering and the callback follow.
            /// </summary>
            [NotNull]
            internal IClip CreateHeadSideAnimation()
            {
                var sequence = new SequentialClipCollection();
                sequence.AppendClip(new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.RecenterRotation));
                sequence.AppendClip(new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.HeadSide));
                sequence.AppendClip(new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.RecenterHeight));
                sequence.AppendCallback(_checkRequiredTableAdjustments);

                return sequence;
            }

            /// <summary>
            /// The return-home clip is conditioned on the arm not being inside. The arm's transfer
            /// pose then precedes the table's transfer sequence, which brings all three height
            /// stages to 0.
            /// </summary>
            [NotNull]
            internal IClip CreatePatientTransferAnimation()
            {
                var sequence = new SequentialClipCollection();
                var homeClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.ReturnToHome);
                sequence.AppendClip(homeClip.SetDynamicCondition(() => !_phenoArm.IsInside));

                var transferClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.PatientTransfer);
                sequence.AppendClip(transferClip);

                sequence.AppendClip(new SystemPositionClip<IconoTableDevicePosition>(_table, IconoTableDevicePosition.PatientTransfer));

                return sequence;
            }

            /// <summary>
            /// Always returns a new arm clip, although unlike its siblings it has no NotNull
            /// annotation.
            /// </summary>
            internal IClip ReturnToHomeSequence()
            {
                return new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.ReturnToHome);
            }

            /// <summary>
            /// Same shape as the reverse move, except the collection's speed factor is set to 11;
            /// CreateLao100ToRao100Animation never sets one.
            /// </summary>
            [NotNull]
            internal IClip CreateRao100ToLao100Animation()
            {
                var sequence = new SequentialClipCollection();
                var moveClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.Rao100ToLao100);
                sequence.AppendClip(moveClip);
                
                sequence.SetSpeedFactor(11f);
                
                return sequence;
            }

            [NotNull]
            internal IClip CreateLao100ToRao100Animation()
            {
                var sequence = new SequentialClipCollection();
                var moveClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.Lao100ToRao100);
                sequence.AppendClip(moveClip);

                return sequence;
            }

            /// <summary>
            /// Wraps the single arm clip in a collection, like the other arm-only moves.
            /// </summary>
            [NotNull]
            internal IClip CreateLAO90DegreesAnimation()
            {
                var sequence = new SequentialClipCollection();
                var moveClip = new SystemPositionClip<IconoPhenoArmDevicePosition>(_phenoArm, IconoPhenoArmDevicePosition.LAO90Degrees);
                sequence.AppendClip(moveClip);

                return sequence;
            }
        }
    }
}
