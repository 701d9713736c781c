/*
 * Drives a six-axis arm, three rotation axes and three translation axes, on top of the
 * animated-axes device base. Manual speed factors set from outside are passed to the axes in
 * SetAxesInput. X, Z and swivel input is withheld while the arm position is Invalid, and Y input
 * is inverted and never withheld. Update runs a BioIK check once the three segments looked up in
 * Awake have all been found: when any of their X targets comes within 5 units of a limit, every
 * axis gets a stop request. A nested generator builds the parallel axis-target clips that
 * CreateAutomatedSequences pairs with each device position value.
 */
using System.Collections.Generic;
using BioIK;
using Zallabex.TrainingApp.Simulation;
using Zallabex.TrainingApp.Simulation.Axis;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.XR.ARFoundation;

namespace Zallabex.TrainingApp.Content.Biplanar.Simulation.Devices
{
	using Simulation = Zallabex.TrainingApp.Simulation;

	internal sealed class IconoPhenoArm : AnimatedAxesDevice<IconoPhenoArmDevicePosition>
	{
		/// <summary>
		/// Each of the six axes is used without a null check by AllAxesStopped, the input code, the
		/// limit stop and the generator, so all of them must be assigned in the Inspector.
		/// </summary>
		[Header("Axes")]
		[SerializeField]
		private RotationAxis SwivelAxis;

		[SerializeField]
		private RotationAxis LaoRaoAxis;

		[SerializeField]
		private RotationAxis CranCaudAxis;

		[SerializeField]
		private TranslationAxis translationX;

		[SerializeField]
		private TranslationAxis translationZ;

		[SerializeField]
		private TranslationAxis translationY;

		/// <summary>
		/// FormerlySerializedAs keeps values that were saved under the old field name. Nothing here
		/// writes this field, and the value Invalid both locks X, Z and swivel input and makes
		/// IsInside false.
		/// </summary>
		[FormerlySerializedAs("currentPosition")]
		[Header("General")]
		[SerializeField]
		private IconoPhenoArmPosition _currentPosition = IconoPhenoArmPosition.HeadSide;

		/// <summary>
		/// Latch for StopWhenBioIKLimitReached, so stop requests are sent once on the frame the
		/// joints leave their bounds, not again on every later frame.
		/// </summary>
		internal bool allJointsInLimit = true;
		
		/// <summary>
		/// These stay null if the component was disabled during Awake or a segment name was not
		/// found, and then Update skips the limit check.
		/// </summary>
		private BioIK.BioIK bioIkInstance;
		private BioSegment Joint2;
		private BioSegment Joint3;
		private BioSegment Joint5;
		
		internal override bool AllAxesStopped =>
				SwivelAxis.Stopped && LaoRaoAxis.Stopped && CranCaudAxis.Stopped && translationX.Stopped &&
				translationZ.Stopped && translationY.Stopped;

		internal IconoPhenoArmPosition CurrentPosition => _currentPosition;

		internal bool IsInside => _currentPosition != IconoPhenoArmPosition.Invalid;

		/// <summary>
		/// Speed factors written by input code; SetAxesInput forwards them and HasManualInput tests
		/// them.
		/// </summary>
		internal float RollXZSpeedFactor { get; set; }

		internal float RollZSpeedFactor { get; set; }

		internal float RollSwivelSpeedFactor { get; set; }

		internal float TranslateXSpeedFactor { get; set; }

		internal float TranslateYSpeedFactor { get; set; }

		internal float TranslateZSpeedFactor { get; set; }

		/// <summary>
		/// True while any of the six factors is not approximately zero. A tiny float such as 1e-7
		/// still counts as no input.
		/// </summary>
		protected override bool HasManualInput => !Mathf.Approximately(TranslateXSpeedFactor, 0f) || !Mathf.Approximately(TranslateZSpeedFactor, 0f) || !Mathf.Approximately(TranslateYSpeedFactor, 0f) || !Mathf.Approximately(RollZSpeedFactor, 0f) || !Mathf.Approximately(RollSwivelSpeedFactor, 0f) || !Mathf.Approximately(RollXZSpeedFactor, 0f);

		private bool LockVirtualAxis => _currentPosition == IconoPhenoArmPosition.Invalid;

		private Simulation.Input.VirtualToggle _armToggle;

		/// <summary>
		/// Accepts every sequence in every state, so any automated position can start at any time.
		/// </summary>
		protected override bool CanPlaySequenceInCurrentState(IconoPhenoArmDevicePosition sequence)
		{
			return true;
		}

		/// <summary>
		/// Clips are built when the sequence is enumerated, so the three LaoRao angle clips take
		/// the axis Range and Origin values of that moment.
		/// </summary>
		protected override IEnumerable<SystemPositionSequence<IconoPhenoArmDevicePosition>> CreateAutomatedSequences()
		{
			var generator = new AutomaticSequenceGenerator(this);

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.RecenterRotation,
				generator.CreateRecenterRotationSequence());

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.RecenterPosition,
				generator.CreateRecenterPositionSequence());

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.HeadSide,
				generator.CreateSwitchHeadSideSequence());

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.LeftSide,
				generator.CreateSwitchLeftSideSequence());

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.PatientTransfer,
				generator.CreatePatientTransferSequence());

			// Home runs the position recenter and the rotation recenter in parallel.
			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.Home,
				generator.CreateRecenterSequence());

			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.MoveOut,
				generator.CreateMoveOutSequence());
			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.ReturnToHome,
				generator.ReturnToHomeSequence());
			
			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.Rao100ToLao100,
				generator.CreateRao100ToLao100Animation());
			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.Lao100ToRao100,
				generator.CreateLao100ToRao100Animation());
			yield return new SystemPositionSequence<IconoPhenoArmDevicePosition>(
				IconoPhenoArmDevicePosition.LAO90Degrees,
				generator.CreateLAO90DegreesAnimation());
		}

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

		/// <summary>
		/// Each axis gets a new factor only if IsJoystickMovementAllowed accepts it; otherwise the
		/// call is skipped for that axis.
		/// </summary>
		protected override void SetAxesInput()
		{
			// CranCaud gets RollXZSpeedFactor and LaoRao gets RollZSpeedFactor. This runs before
			// the lock test, so the roll axes take input even while the position is Invalid.
			SetRollSpeed(RollXZSpeedFactor, RollZSpeedFactor);
			
			if (!LockVirtualAxis)
			{
				if (translationX.IsJoystickMovementAllowed(TranslateXSpeedFactor))
				{
					translationX.SetRelativeTargetSpeedFactor(TranslateXSpeedFactor);
				}

				if (translationZ.IsJoystickMovementAllowed(TranslateZSpeedFactor))
				{
					translationZ.SetRelativeTargetSpeedFactor(TranslateZSpeedFactor);
				}
				
				if (SwivelAxis.IsJoystickMovementAllowed(RollSwivelSpeedFactor))
				{
					SwivelAxis.SetRelativeTargetSpeedFactor(RollSwivelSpeedFactor);
				}
			}

			// The factor is negated, so a positive TranslateYSpeedFactor drives Y in the negative
			// direction. Y is set without the lock or the joystick check.
			translationY.SetRelativeTargetSpeedFactor(-TranslateYSpeedFactor);
		}

		/// <summary>
		/// The base update runs first; the limit check then looks at the targets that result from
		/// it.
		/// </summary>
		protected override void Update()
		{
			base.Update();
			
			if (Joint2 != null && Joint3 != null && Joint5 != null)
			{
				StopWhenBioIKLimitReached();
			}
		}

		/// <summary>
		/// The segments are looked up only here, so a component disabled at Awake never runs the
		/// limit check, even after it is enabled later.
		/// </summary>
		private void Awake()
		{
			if (!enabled)
			{
				return;
			}

			bioIkInstance = GetComponent<BioIK.BioIK>();
			
			GetBioIKSegments();
		}
		
		private void SetRollSpeed(float rollXSpeed, float rollZSpeed)
		{
			if (CranCaudAxis.IsJoystickMovementAllowed(rollXSpeed))
			{
				CranCaudAxis.SetRelativeTargetSpeedFactor(rollXSpeed);
			}

			if (LaoRaoAxis.IsJoystickMovementAllowed(rollZSpeed))
			{
				LaoRaoAxis.SetRelativeTargetSpeedFactor(rollZSpeed);
			}
		}
		
		/// <summary>
		/// Each lookup takes the first segment whose name matches exactly, or null if none matches.
		/// </summary>
		private void GetBioIKSegments()
		{
			Joint2 = bioIkInstance.Segments.Find(x => x.name.Equals("CTRL_A002"));
			Joint3 = bioIkInstance.Segments.Find(x => x.name.Equals("CTRL_A003"));
			Joint5 = bioIkInstance.Segments.Find(x => x.name.Equals("CTRL_A005_temp"));
		}

		/// <summary>
		/// The parameters hide the fields of the same names. A joint passes only if its X target
		/// lies strictly more than 5 inside both limits. With limits -90 and 90, targets from -84.9
		/// to 84.9 pass, and 85 fails.
		/// </summary>
		private bool CheckTargetValueBounds(BioSegment Joint2, BioSegment Joint3, BioSegment Joint5)
		{
			bool joint2Position, joint3Position, joint5Position;

			if (Joint2.Joint.X.TargetValue > Joint2.Joint.X.LowerLimit + 5 && Joint2.Joint.X.TargetValue < Joint2.Joint.X.UpperLimit - 5)
			{
				joint2Position = true;
			}
			else
			{
				joint2Position = false;
			}

			if (Joint3.Joint.X.TargetValue > Joint3.Joint.X.LowerLimit + 5 && Joint3.Joint.X.TargetValue < Joint3.Joint.X.UpperLimit - 5)
			{
				joint3Position = true;
			}
			else
			{
				joint3Position = false;
			}
			
			if (Joint5.Joint.X.TargetValue > Joint5.Joint.X.LowerLimit + 5 && Joint5.Joint.X.TargetValue < Joint5.Joint.X.UpperLimit - 5 )
			{
				joint5Position = true;
			}
			else
			{
				joint5Position = false;
			}
			

			return joint2Position && joint3Position && joint5Position;
		}

		/// <summary>
		/// Exact float comparison: true only when the position is exactly 1, and likewise exactly 0
		/// below.
		/// </summary>
		public bool IsYUpperLimitReached()
		{
			return translationY.CurrentPosition == 1f;
		}
		
		public bool IsYLowerLimitReached()
		{
			return translationY.CurrentPosition == 0f;
		}

		/// <summary>
		/// Trace: while in bounds the latch stays true. On the first out-of-bounds frame it turns
		/// false and all six axes get CheckDirectionalMovementAndStop. On further out-of-bounds
		/// frames nothing happens. On the next in-bounds frame the latch resets.
		/// </summary>
		private void StopWhenBioIKLimitReached()
		{
			bool isInLimit = CheckTargetValueBounds(Joint2, Joint3, Joint5);
			
			if (!isInLimit && allJointsInLimit)
			{
				allJointsInLimit = false;
				SwivelAxis.CheckDirectionalMovementAndStop();
				LaoRaoAxis.CheckDirectionalMovementAndStop();
				CranCaudAxis.CheckDirectionalMovementAndStop();
				translationX.CheckDirectionalMovementAndStop();
				translationY.CheckDirectionalMovementAndStop();
				translationZ.CheckDirectionalMovementAndStop();
			}

			if (isInLimit)
			{
				allJointsInLimit = true;
			}
		}

		/// <summary>
		/// Holds the arm so it can reach its private axes. The second argument of each AxisClip is
		/// the target on the scale that CurrentPosition uses.
		/// </summary>
		private sealed class AutomaticSequenceGenerator
		{
			private readonly IconoPhenoArm _arm;

			internal AutomaticSequenceGenerator([NotNull] IconoPhenoArm arm)
			{
				_arm = arm;
			}

			/// <summary>
			/// All six axes move at once; Y targets .167 and the others target .5.
			/// </summary>
			internal Simulation.IClip CreateMoveOutSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.SwivelAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationX, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationY, .167f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationZ, .5f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}

			internal Simulation.IClip CreateRecenterSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(CreateRecenterPositionSequence());
				sequence.JoinClip(CreateRecenterRotationSequence());
				return sequence;
			}

			internal Simulation.IClip CreateSwitchLeftSideSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				// The swivel target is .714 here, against .5 in HeadSide, and both request
				// preferred direction 1.
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.SwivelAxis, .714f).SetPreferredDirection(1));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationX, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationY, .167f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationZ, .5f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}

			/// <summary>
			/// Same as the other position moves except for the X target of .095 and the Z target of
			/// .181. The parallel collection itself is returned.
			/// </summary>
			internal Simulation.IClip CreatePatientTransferSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.SwivelAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationY, .167f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationZ, .181f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationX, .095f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return sequence;
			}

			internal Simulation.IClip CreateSwitchHeadSideSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.SwivelAxis, .5f).SetPreferredDirection(1));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationX, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationY, .167f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationZ, .5f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}

			internal Simulation.IClip CreateRecenterPositionSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationX, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationY, .167f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.translationZ, .5f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}

			internal Simulation.IClip CreateRecenterRotationSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.SwivelAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f));
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f));
				
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}

			internal Simulation.IClip ReturnToHomeSequence()
			{
				var sequence = new Simulation.Sequence.ParallelClipCollection();
				// The condition is true only while X lies in (0.37, 0.634) and Z lies in (0.271,
				// 0.534). For example X=0.5 with Z=0.4 gives true, and X=0.7 gives false.
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.CranCaudAxis, .5f).SetDynamicCondition(() =>
				{
					if (_arm.translationX.CurrentPosition > 0.37f && _arm.translationX.CurrentPosition < 0.634f && _arm.translationZ.CurrentPosition > 0.271f && _arm.translationZ.CurrentPosition < 0.534f)
					{
						return true;
					}
					else
					{
						return false;
					}
				}));
				// Same range test as the CranCaud clip, so both rotation axes share one condition.
				sequence.JoinClip(new Simulation.Sequence.AxisClip(_arm.LaoRaoAxis, .5f).SetDynamicCondition(() =>
				{
					if (_arm.translationX.CurrentPosition > 0.37f && _arm.translationX.CurrentPosition < 0.634f && _arm.translationZ.CurrentPosition > 0.271f && _arm.translationZ.CurrentPosition < 0.534f)
					{
						return true;
					}
					else
					{
						return false;
					}
				}));

				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(sequence);
				return result;
			}
			
			/// <summary>
			/// A single LaoRao clip whose target comes from a +100 angle.
			/// </summary>
			[NotNull]
			internal Simulation.IClip CreateRao100ToLao100Animation()
			{
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(
						new Simulation.Sequence.AxisClip(
								this._arm.LaoRaoAxis,
								CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.LaoRaoAxis, 100f)
						));
				return result;
			}
			
			[NotNull]
			internal Simulation.IClip CreateLao100ToRao100Animation()
			{
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(
						new Simulation.Sequence.AxisClip(
								this._arm.LaoRaoAxis,
								CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.LaoRaoAxis, -100f)
						));
				return result;
			}
			
			[NotNull]
			internal Simulation.IClip CreateLAO90DegreesAnimation()
			{
				var result = new Simulation.Sequence.SequentialClipCollection();
				result.AppendClip(
						new Simulation.Sequence.AxisClip(
								this._arm.LaoRaoAxis,
								CalculateCurrentPositionForRotationAxisBasedOnAngle(_arm.LaoRaoAxis, 90f)
						));
				return result;
			}

			/// <summary>
			/// The base is (|Range| - |Origin|) / |Range|, and the angle divided by the signed
			/// Range is added to it. Example with Range 200 and Origin 100: base 0.5, so 90 gives
			/// 0.95, 100 gives 1.0 (kept, since it is not above 1) and -100 gives 0. A result above
			/// 1 wraps down by 1: with Origin 0, 90 gives 1.45, which becomes 0.45. A result below
			/// 0 is returned unchanged.
			/// </summary>
			public float CalculateCurrentPositionForRotationAxisBasedOnAngle(RotationAxis _axis, float angle)
			{
				var current = (Mathf.Abs(_axis.Range) - Mathf.Abs(_axis.Origin)) / Mathf.Abs(_axis.Range) + (angle / _axis.Range);
				current = current > 1.0f ? current - 1.0f : current;
				return current;
			}
		}
	}
}
