using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Zallabex.TrainingApp.Configuration;
using Zallabex.TrainingApp.Simulation;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
	using Simulation = Zallabex.TrainingApp.Simulation;

	internal abstract class IconoSystemBase : AnimatedAxesDevice<BiplaneSystemPosition>
	{
		// Table must be found after an initialized sequence begin (in InitializeGameObject), since gameObject hierarchy will be different
		private IconoTable _table;

		// Scheduler for executing automated device movement
		[Required]
		[SerializeField]
		[Tooltip("Scheduler used to execute automated device movement clips.")]
		private Simulation.ClipScheduler _scheduler;

		/// <summary>
		/// Invoked after the table has been adjusted in Z axis, and the automated device sequences can continue being played.
		/// </summary>
		public event Action TableTranslationInterruptEnded;
		
		/// <summary>
		/// Invoked when the table is going to be adjusted in Z axis, and the automated device sequences must be interrupted.
		/// </summary>
		public event Action TableTranslationInterruptStarted;

		/// <summary>
		/// False until Initialize has found the table.
		/// </summary>
		internal override bool AllAxesStopped => _table != null && _table.AllAxesStopped;

		internal float TableHeightSpeedFactor { get; set; }

		internal float TableTranslateXSpeedFactor { get; set; }

		internal float TableTranslateZSpeedFactor { get; set; }

		protected override bool HasManualInput => !Mathf.Approximately(TableHeightSpeedFactor, 0f)
				|| !Mathf.Approximately(TableTranslateXSpeedFactor, 0f)
				|| !Mathf.Approximately(TableTranslateZSpeedFactor, 0f);

		/// <summary>
		/// Order matters: the table must be found and initialized before OnInitialize and the base
		/// Initialize, because AllAxesStopped, SetAxesInput and CreateAutomatedSequences read
		/// _table. An IconoTable must exist in the scene.
		/// </summary>
		public void Initialize()
		{
			_table = FindObjectOfType<IconoTable>();
			_table.Initialize(_scheduler);
			OnInitialize(_scheduler);
			Initialize(_scheduler);
		}

		protected sealed override bool CanPlaySequenceInCurrentState(BiplaneSystemPosition sequence)
		{
			return true; // System can be played in any state
		}

		[NotNull]
		[ItemNotNull]
		protected sealed override IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences()
		{
			return CreateAutomatedSequences(_table, CheckRequireTableAdjustments);
		}

		protected override void SetAxesInput()
		{
			if (_table != null)
			{
				_table.HeightTranslationSpeedFactor = TableHeightSpeedFactor;
				_table.XTranslationSpeedFactor = TableTranslateXSpeedFactor;
				_table.ZTranslationSpeedFactor = TableTranslateZSpeedFactor;
			}
		}

		protected override void UpdateOnInterrupt()
		{
			base.UpdateOnInterrupt();
			// During an interruption only the Z speed factor reaches the table. Height and X input
			// are not forwarded.
			_table.ZTranslationSpeedFactor = TableTranslateZSpeedFactor;
		}

		private IEnumerator AdjustTableInterruptionCoroutine()
		{
			var deltaDistance = float.MaxValue;

			TableTranslationInterruptStarted?.Invoke();

			// Stops waiting once the table is within 0.09 of home or when automated playback ends.
			// The ended event fires in both cases.
			while (deltaDistance > 0.09 && IsPlayingAutomatedSequence)
			{
				var delta = _table.ZTranslation.HomePosition - _table.ZTranslation.CurrentPosition;

				// Distance to home position in millimeters
				deltaDistance = Mathf.Abs(delta * _table.ZTranslation.Range);

				yield return null;
			}
			
			TableTranslationInterruptEnded?.Invoke();
		}

		private void CheckRequireTableAdjustments()
		{
			// Interruption starts only beyond 0.09 from the table Z home, the same threshold that
			// ends the coroutine. For example, home 0.5, current 0.4 and Range 1 give a distance
			// of 0.1, which interrupts.
			if (Mathf.Abs(
					(_table.ZTranslation.HomePosition - _table.ZTranslation.CurrentPosition)
					* _table.ZTranslation.Range) <= 0.09)
			{
				return;
			}

			var coroutine = AdjustTableInterruptionCoroutine();
			// The same enumerator is handed to the table first, then to InterruptDeviceSequences,
			// then to this system.
			_table.InterruptSequence(coroutine);

			InterruptDeviceSequences(coroutine);
			InterruptSequence(coroutine);
		}

		// Ideally we would have 3 generic typed Managed<Device> where the device would implement an IAutomatedDevice<SEQUENCE_TYPE> that contains the
		// CreateAutomatedSequence<SEQUENCE_TYPE>() and a common AutomatedDeviceSequenceScheduler<SEQUENCE_TYPE> device, but Unity has drastic performance issues
		// when dealing with generic typed MonoBehaviours (value keeps being cleared, even after OnDisable or OnBeforeSerialize). To avoid this problem, for now we
		// use protected abstract methods to be implemented in Arm and Table types

		[NotNull]
		[ItemNotNull]
		protected abstract IEnumerable<SystemPositionSequence<BiplaneSystemPosition>> CreateAutomatedSequences([NotNull] IconoTable table, [NotNull] Action adjustTableInterruption);

		protected abstract void InterruptDeviceSequences([NotNull] IEnumerator interruptCoroutine);

		protected abstract void OnInitialize([NotNull] Simulation.ClipScheduler scheduler);
	}
}
