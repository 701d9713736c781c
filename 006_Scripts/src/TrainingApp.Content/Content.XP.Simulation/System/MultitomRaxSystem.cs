/*
 * Specialises IconoSystemBase for the Multitom Rax system. OnInitialize finds the single
 * MultitomRaxDevice in the scene and initializes it with the clip scheduler; the other overrides
 * rely on that device being set. Each SetAxesInput call first runs the base handling, then copies
 * this class's per-axis Sf values onto the device. Interrupts are handed straight to the device,
 * and the only automated sequence is a move to the Home position, built by a nested generator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Controller;
using Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Sequence;
using JetBrains.Annotations;
using ModestTree;
using UnityEngine;

namespace Zallabex.TrainingApp.Content.XP.Simulation
{
    internal sealed class MultitomRaxSystem : IconoSystemBase
    {
        /// <summary>
        /// Device that belongs to the Multitom Rax system
        /// </summary>
        private MultitomRaxDevice _multitomRax;

        #region Axes variables

        /// <summary>
        /// Per-axis values for detector, tube and collimator that are written from outside this
        /// class and only take effect when SetAxesInput copies them to the device.
        /// </summary>
        internal float YellowAxisDetectorSf;
        internal float GreenAxisDetectorSf;
        internal float HeightDetectorSf;
        internal float ZRotationDetectorSf;
        internal float RlaDetectorSf;
        internal float RtaDetectorSf;
        internal float YellowAxisTubeSf;
        internal float GreenAxisTubeSf;
        internal float HeightTubeSf;
        internal float BAxisTubeSf;
        internal float AAxisTubeSf;
        internal float LongitudinalAxisCollimatorSf;
        internal float TransversalAxisCollimatorSf;

        #endregion

        /// <summary>
        /// If OnInitialize has not yet found the device, the base input handling still runs but the
        /// copy is skipped.
        /// </summary>
        protected override void SetAxesInput()
        {
            base.SetAxesInput();

            if (_multitomRax != null)
            {
                _multitomRax.YellowAxisDetectorSf = YellowAxisDetectorSf;
                _multitomRax.GreenAxisDetectorSf = GreenAxisDetectorSf;
                _multitomRax.HeightDetectorSf = HeightDetectorSf;
                _multitomRax.ZRotationDetectorSf = ZRotationDetectorSf;
                _multitomRax.RlaDetectorSf = RlaDetectorSf;
                _multitomRax.RlaDetectorSf = RlaDetectorSf;
                _multitomRax.RtaDetectorSf = RtaDetectorSf;  

                _multitomRax.YellowAxisTubeSf = YellowAxisTubeSf;
                _multitomRax.GreenAxisTubeSf = GreenAxisTubeSf;
                _multitomRax.HeightTubeSf = HeightTubeSf;
                _multitomRax.BAxisTubeSF = BAxisTubeSf;
                _multitomRax.AAxisTubeSF = AAxisTubeSf;

                _multitomRax.LongitudinalAxisCollimatorSf = LongitudinalAxisCollimatorSf;
                _multitomRax.TransversalAxisCollimatorSf = TransversalAxisCollimatorSf;
            }
        }

        /// <summary>
        /// Always true, so the base class treats this system as accepting manual input.
        /// </summary>
        protected override bool HasManualInput => true;

        /// <summary>
        /// This is an iterator, so the generator is built only when enumeration starts, and
        /// _multitomRax must be set by then. It yields exactly one sequence, Home.
        /// </summary>
        protected override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences(IconoTable table, Action adjustTableInterruption)
        {

            var generator = new AutomaticSequenceGenerator(_multitomRax, table, transform, adjustTableInterruption);

            //train.start home
            yield return new SystemPositionSequence<BiplaneSystemPosition>(BiplaneSystemPosition.Home, generator.CreateHomePositionAnimation());

        }

        /// <summary>
        /// Requires OnInitialize to have run; before that _multitomRax is null.
        /// </summary>
        protected override void InterruptDeviceSequences([NotNull] IEnumerator interruptCoroutine)
        {
            _multitomRax.InterruptSequence(interruptCoroutine);
        }

        /// <summary>
        /// The assertion stops initialization when no MultitomRaxDevice exists in the scene, before
        /// Initialize would be called on null.
        /// </summary>
        protected override void OnInitialize([NotNull] ClipScheduler scheduler)
        {
            _multitomRax = FindObjectOfType<MultitomRaxDevice>();
            Assert.IsNotNull(_multitomRax);
            _multitomRax.Initialize(scheduler);
        }

        /// <summary>
        /// Holds the device, table, transform and table-adjustment callback that automated clips
        /// are built from; the home clip uses only the device.
        /// </summary>
        sealed class AutomaticSequenceGenerator
        {
            [NotNull]
            private readonly MultitomRaxDevice _device;

            [NotNull]
            private readonly IconoTable _table;

            [NotNull]
            private readonly Transform _transform;

            [NotNull]
            private readonly Action _checkRequiredTableAdjustments;

            /// <summary>
            /// Checks device, table, transform and callback in that order and throws
            /// ArgumentNullException naming the first one that is null.
            /// </summary>
            internal AutomaticSequenceGenerator([NotNull] MultitomRaxDevice device, [NotNull] IconoTable table,
                                                [NotNull] Transform transform, [NotNull] Action checkRequiredTableAdjustments)
            {
                if (device == null)
                {
                    throw new ArgumentNullException("device");
                }
                _device = device;
                if (table == null)
                {
                    throw new ArgumentNullException("table");
                }
                _table = table;
                if (transform == null)
                {
                    throw new ArgumentNullException("transform");
                }
                _transform = transform;
                _checkRequiredTableAdjustments = checkRequiredTableAdjustments ?? throw new ArgumentNullException("checkRequiredTableAdjustments");
            }

            [NotNull]
            internal IClip CreateHomePositionAnimation()
            {
                return new SystemPositionClip<BiplaneSystemPosition>(_device, BiplaneSystemPosition.Home);
            }
        }
    }
}
