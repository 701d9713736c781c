/*
 * Wraps a base axis repository so that each device's stream of axis setups is re-emitted with the
 * per-axis overrides of the current workflow sub-step simulation setup. GetDeviceAxisSetup creates
 * one WorkflowAxisSetup per device key on first request; it subscribes to the base repository's
 * stream and caches the latest base setup. Each change from the setup provider is pushed into
 * every cached WorkflowAxisSetup, which re-emits either the base setup unchanged or a
 * ModifiedSetup wrapper around it. When the phase provider reports a null phase, all cached setups
 * are disposed and the override is dropped, so later requests build fresh subscriptions.
 */
using JetBrains.Annotations;
using System;
using System.Linq;
using System.Collections.Generic;
using UniRx;
using Zallabex.TrainingApp.Domain.Simulation;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Repository that applies simulation setups given by workflows to underlying repositories.
	/// </summary>
	public sealed class WorkflowAxisOverrideRepository : IAxisRepository, IDisposable
	{
		/// <summary>
		/// Decorates a base device setup. Select is deferred, so new axis objects are built on
		/// every enumeration of the axis properties. For each axis, the lock state comes from the
		/// override and otherwise from the default lock state, the target comes from the override
		/// and otherwise from the base axis, and the start position comes from the override.
		/// </summary>
		private sealed class ModifiedSetup : IDeviceAxisSetup
		{
			/// <summary>
			/// Used for every axis whose override is missing or has a null LockState.
			/// </summary>
			private readonly LockState _defaultLockState;
			[NotNull]
			private readonly WorkflowSimulatedDevice _override;
			[NotNull]
			private readonly IDeviceAxisSetup _setup;

			/// <summary>
			/// Fixed to ResetPosition whatever the wrapped setup would report.
			/// </summary>
			public DeviceResetBehavior ResetBehavior { get; } = DeviceResetBehavior.ResetPosition;

			public ModifiedSetup([NotNull] IDeviceAxisSetup setup, [NotNull] WorkflowSimulatedDevice deviceOverride, LockState defaultLockState)
			{
				_setup = setup ?? throw new ArgumentNullException(nameof(setup));
				_override = deviceOverride ?? throw new ArgumentNullException(nameof(deviceOverride));
				_defaultLockState = defaultLockState;
			}

			/// <inheritdoc />
			public string Key => _setup.Key;
			/// <inheritdoc />
			public IEnumerable<IRotationAxis> RotationAxes => _setup.RotationAxes.Select(Modify);
			/// <inheritdoc />
			public IEnumerable<ITranslationAxis> TranslationAxes => _setup.TranslationAxes.Select(Modify);
			/// <inheritdoc />
			public IEnumerable<IVirtualAxis> VirtualAxes => _setup.VirtualAxes.Select(Modify);

			/// <summary>
			/// Returns null when there is no override or no TargetPosition, which lets callers fall
			/// back to the base axis target through ??.
			/// </summary>
			[CanBeNull]
			private static AxisTarget LoadTarget([CanBeNull] WorkflowSimulationAxisOverride axisOverride)
			{
				var targetPosition = axisOverride?.TargetPosition;
				if (!targetPosition.HasValue) return null;

				return new AxisTarget(targetPosition.Value, axisOverride.TargetMargin);
			}

			[CanBeNull]
			private WorkflowSimulationAxisOverride GetAxisOverride([NotNull] string axisKey)
			{
				return _override.GetAxisOverride(axisKey);
			}
			/// <summary>
			/// Only rotation axes support inversion. With Inverted set, the direction is negated
			/// and positions become 1 minus their value: home 0.25 becomes 0.75 and start 0.1
			/// becomes 0.9. A null start stays null through the lifted subtraction. The chosen
			/// target, from the override or the base axis, is inverted afterwards.
			/// </summary>
			[NotNull]
			private IRotationAxis Modify([NotNull] IRotationAxis axis)
			{
				var axisOverride = GetAxisOverride(axis.Key);

				var actualAxis = axis.Axis;
				var target = LoadTarget(axisOverride) ?? axis.Target;

				var homePosition = axis.HomePosition;
				var startPosition = axisOverride?.StartPosition;

				if (axisOverride?.Inverted == true)
				{
					// NOTE: Invert axis.
					actualAxis = -actualAxis;

					// NOTE: Invert home position and start position.
					homePosition = 1.0f - homePosition;
					startPosition = 1.0F - startPosition;

					// NOTE: Invert target by swapping minimum and maximum positions.
					target = target?.Inverted();
				}

				return new RotationAxis(
					axis.Key,
					homePosition,
					axis.MaximalSpeed,
					axis.Acceleration,
					axis.Deceleration,
					axis.Loop,
					axisOverride?.LockState ?? _defaultLockState,
					actualAxis,
					axis.Origin,
					axis.Range,
					target
				).ApplyStartPosition(startPosition);
			}
			/// <summary>
			/// Translation axes keep their direction and home position; only the lock state, target
			/// and start position are overridden.
			/// </summary>
			[NotNull]
			private ITranslationAxis Modify([NotNull] ITranslationAxis axis)
			{
				var axisOverride = GetAxisOverride(axis.Key);

				return new TranslationAxis(
					axis.Key,
					axis.HomePosition,
					axis.MaximalSpeed,
					axis.Acceleration,
					axis.Deceleration,
					axis.Loop,
					axisOverride?.LockState ?? _defaultLockState,
					axis.Axis,
					axis.Origin,
					axis.Range,
					LoadTarget(axisOverride) ?? axis.Target
				).ApplyStartPosition(axisOverride?.StartPosition);
			}
			/// <summary>
			/// Virtual axes take the same three overrides as translation axes and carry no
			/// direction, origin or range.
			/// </summary>
			[NotNull]
			private IVirtualAxis Modify([NotNull] IVirtualAxis axis)
			{
				var axisOverride = GetAxisOverride(axis.Key);

				return new VirtualAxis(
					axis.Key,
					axis.HomePosition,
					axis.MaximalSpeed,
					axis.Acceleration,
					axis.Deceleration,
					axis.Loop,
					axisOverride?.LockState ?? _defaultLockState,
					LoadTarget(axisOverride) ?? axis.Target
				).ApplyStartPosition(axisOverride?.StartPosition);
			}
		}

		/// <summary>
		/// Per-device observable shared by every caller of GetDeviceAxisSetup for that key. Because
		/// it is backed by a plain Subject, subscribers receive only setups emitted after they
		/// subscribe; nothing is replayed.
		/// </summary>
		private sealed class WorkflowAxisSetup : IDisposable, IObservable<IDeviceAxisSetup>
		{
			// NOTE: Device this axis setup belongs to.
			[NotNull]
			private readonly string _deviceKey;
			[NotNull]
			private readonly IDisposable _subscription;

			// NOTE: Local axis setup of this device.
			[CanBeNull]
			private IDeviceAxisSetup _currentSetup;
			// NOTE: Axis setups to apply.
			[CanBeNull]
			private WorkflowSubStepSimulationSetup _setupOverride;
			private LockState _defaultLockState;

			[NotNull]
			private readonly Subject<IDeviceAxisSetup> _subject = new Subject<IDeviceAxisSetup>();

			/// <summary>
			/// The base stream is subscribed here. A base setup emitted synchronously during this
			/// call is cached, but it reaches no outside subscriber.
			/// </summary>
			public WorkflowAxisSetup([NotNull] string device, IObservable<IDeviceAxisSetup> baseSetup, [CanBeNull] WorkflowSubStepSimulationSetup setupOverride)
			{
				_deviceKey = device ?? throw new ArgumentNullException(nameof(device));
				_setupOverride = setupOverride;
				_subscription = baseSetup.Subscribe(HandleBaseSetupUpdate);
			}

			/// <inheritdoc />
			public void Dispose()
			{
				_subject.Dispose();
				_subscription.Dispose();
			}
			/// <inheritdoc />
			public IDisposable Subscribe(IObserver<IDeviceAxisSetup> observer)
				=> _subject.Subscribe(observer);

			public void Update([CanBeNull] WorkflowSubStepSimulationSetup setup)
			{
				_setupOverride = setup;
				UpdateSetup();
			}

			/// <summary>
			/// The default lock state is refreshed before the null check, so it stays current even
			/// while no base setup exists. Nothing is emitted until the base stream has produced a
			/// non-null setup. A device absent from the override gets its base setup unchanged.
			/// </summary>
			private void UpdateSetup()
			{
				var deviceOverride = GetMatchingOverride(_setupOverride);

				if (_currentSetup is null)
				{
					return;
				}

				_subject.OnNext(deviceOverride is null ? _currentSetup : new ModifiedSetup(_currentSetup, deviceOverride, _defaultLockState));
			}

			/// <summary>
			/// Besides the lookup, this stores the override's default lock state, or Unlocked when
			/// there is no override.
			/// </summary>
			[CanBeNull]
			private WorkflowSimulatedDevice GetMatchingOverride([CanBeNull] WorkflowSubStepSimulationSetup setup)
			{
				_defaultLockState = setup?.DefaultAxisLockState ?? LockState.Unlocked;
				return setup?.GetDevice(_deviceKey);
			}

			private void HandleBaseSetupUpdate([CanBeNull] IDeviceAxisSetup setup)
			{
				// Every base emission is re-run through the current override, so base changes and
				// override changes both produce a fresh emission.
				_currentSetup = setup;
				UpdateSetup();
			}
		}

		[NotNull]
		private readonly IAxisRepository _repository;
		[CanBeNull]
		private WorkflowSubStepSimulationSetup _setupOverride;
		/// <summary>
		/// Keyed by device key; holds at most one wrapper per device until Clear.
		/// </summary>
		private readonly Dictionary<string, WorkflowAxisSetup> _setups = new Dictionary<string, WorkflowAxisSetup>();

		/// <summary>
		/// Creates a new instance of <see cref="WorkflowAxisOverrideRepository" />.
		/// </summary>
		/// <param name="repository">Base axis repository.</param>
		/// <param name="setupProvider">Provider of axis setups.</param>
		/// <param name="phaseProvider">Provider of the current workflow phase.</param>
		public WorkflowAxisOverrideRepository(
			[NotNull] IAxisRepository repository,
			[NotNull] ICurrentEntityProvider<WorkflowSubStepSimulationSetup> setupProvider,
			[NotNull] ICurrentEntityProvider<WorkflowPhase> phaseProvider
		)
		{
			_repository = repository;
			// Subscribing first and then applying Current means the starting override is set
			// before any device setup is requested. The phase provider is only subscribed, never
			// read at construction.
			setupProvider.Changed += HandleSetupChange;
			HandleSetupChange(setupProvider.Current);

			phaseProvider.Changed += HandlePhaseChange;
		}

		/// <inheritdoc />
		public void Dispose()
		{
			Clear();
		}
		/// <inheritdoc />
		public IObservable<IDeviceAxisSetup> GetDeviceAxisSetup(string device)
		{
			// Repeated calls for the same device return the same WorkflowAxisSetup instance.
			if (!_setups.TryGetValue(device, out var setup))
			{
				return AddNewSetup(device);
			}

			return setup;
		}

		/// <summary>
		/// Disposes each wrapper, which ends its subject and its base subscription, and then
		/// forgets the override.
		/// </summary>
		private void Clear()
		{
			foreach (var setup in _setups.Values)
			{
				setup.Dispose();
			}
			_setups.Clear();
			_setupOverride = null;
		}
		[NotNull]
		private IObservable<IDeviceAxisSetup> AddNewSetup([NotNull] string device)
		{
			// The new wrapper starts with the current override, so it does not wait for the next
			// provider change.
			var setup = new WorkflowAxisSetup(device, _repository.GetDeviceAxisSetup(device), _setupOverride);

			_setups.Add(device, setup);
			return setup;
		}
		private void HandleSetupChange([CanBeNull] WorkflowSubStepSimulationSetup setup)
		{
			_setupOverride = setup;
			UpdateSetups();
		}
		private void HandlePhaseChange([CanBeNull] WorkflowPhase phase)
		{
			// Only a null phase clears; a non-null phase change is ignored.
			if (phase is null)
			{
				Clear();
			}
		}
		private void UpdateSetups()
		{
			foreach (var setup in _setups.Values)
			{
				setup.Update(_setupOverride);
			}
		}
	}
}
