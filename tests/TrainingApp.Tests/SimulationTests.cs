/*
 * Checks how the simulation scenes' axes, controllers and on-screen sticks respond over simulated
 * time. Each test opens a SimulationBed, which is disposed at its end, and looks up scene
 * components by object name through Find. It drives them either directly or through pointer input,
 * then advances the engine clock with RunFor, RunFrames or RunFrame before reading positions,
 * speeds and target states. Axis positions are fractions of their range, and the tests treat 0.5
 * as an untouched table axis's value.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using Zallabex.TrainingApp.Domain.Simulation;
using Zallabex.TrainingApp.Domain.Workflows;
using Zallabex.TrainingApp.Host.Scenes;
using Zallabex.TrainingApp.Simulation.Axis;
using Zallabex.TrainingApp.Simulation.Input;
using static TrainingApp.Tests.SimulationBed;
using Object = UnityEngine.Object;
using RotationAxis = Zallabex.TrainingApp.Simulation.Axis.RotationAxis;
using TranslationAxis = Zallabex.TrainingApp.Simulation.Axis.TranslationAxis;
using TranslationAxisData = Zallabex.TrainingApp.Domain.Simulation.TranslationAxis;

namespace TrainingApp.Tests
{
    /// <summary>Rules of jobs 23-26 on the simulation scenes the host builds (BiplaneSimulation unless named).</summary>
    [Collection("Engine")]
    public class SimulationTests
    {
        /// <summary>
        /// Drags the named button with zero offset for the given time, which holds it pressed in
        /// one place; the multitom test uses this to move an axis for one second.
        /// </summary>
        private static void Hold(string button, float seconds) =>
            PointerInput.Drag(Find<VirtualButton>(button).gameObject, Vector2.zero, Vector2.zero, seconds);

        // Job 23: axes.
        [Fact]
        public void SpeedModeAcceleratesToMaximalSpeedAndStopsAtTheRangeEnd()
        {
            using var bed = new SimulationBed();
            var axis = Find<TranslationAxis>("Transversal");
            // About 0.1667 per second. After 0.25 s the speed must lie between 0.033 and 0.133, so
            // it is still ramping up; after 0.75 s in total it must equal this value to three
            // decimals.
            var maximalSpeed = 0.05f / 0.3f;

            axis.SetRelativeTargetSpeedFactor(1f);
            Engine.RunFor(0.25f);
            Assert.InRange(axis.CurrentSpeed, 0.2f * maximalSpeed, 0.8f * maximalSpeed);
            Engine.RunFor(0.5f);
            Assert.Equal(maximalSpeed, axis.CurrentSpeed, 3);
            // At that speed, four more seconds are enough to reach the end of the range, where the
            // position reads 1 and the local z offset reads 0.15.
            Engine.RunFor(4f);

            Assert.Equal(1f, axis.CurrentPosition);
            Assert.Equal(0.15f, axis.transform.localPosition.z, 3);
        }

        [Fact]
        public void LoopedAxisPassesItsEndAndComesRoundAgain()
        {
            using var bed = new SimulationBed();
            var yaw = Find<RotationAxis>("YRotation");

            yaw.SetRelativeTargetSpeedFactor(-1f);
            // Driving in the negative direction for six seconds and ending between 0.9 and 0.96
            // shows that the position came round from the low end to the high end instead of
            // stopping.
            Engine.RunFor(6f);

            Assert.InRange(yaw.CurrentPosition, 0.9f, 0.96f);
        }

        [Fact]
        public void PositionModeReachesTheTargetWhichIsReported()
        {
            using var bed = new SimulationBed();
            // The pushed data carries a target of 0.7. The following frames let the scene apply it
            // before the bed's reported state under the "table" key is checked as not yet reached.
            bed.Push("table", new TranslationAxisData("table-longitudinal", 0.5f, 0.1f, 0.2f, 0.2f, false,
                LockState.Unlocked, Vector3.right, new Vector3(-0.5f, 0.05f, 0f), 1f, new AxisTarget(0.7f, 0.02f)));
            Engine.RunFrames(3);
            var axis = Find<TranslationAxis>("Longitudinal");
            Assert.Equal(AxisTargetState.NotReached, bed.TargetStates["table"]);

            axis.SetRelativeTargetPosition(0.7f);
            // Position mode has to stop on its own. After four seconds the axis must be within its
            // error margin of 0.7 and stopped, and both the axis and the bed must report the
            // target as reached.
            Engine.RunFor(4f);

            Assert.True(axis.IsAtPositionWithinErrorMargin(0.7f));
            Assert.True(axis.Stopped);
            Assert.Equal(AxisTargetState.Reached, axis.TargetState);
            Assert.Equal(AxisTargetState.Reached, bed.TargetStates["table"]);
        }

        // Job 25: controllers.
        [Fact]
        public void JoystickMovesTheMappedTableAxesInvertedWhereTheSettingSays()
        {
            using var bed = new SimulationBed();

            DragStick("TableStick", new Vector2(100f, 100f), 1f);

            // Dragging up and right for a second moves Longitudinal up from 0.5 and Transversal
            // down, so one of the two mapped axes runs inverted.
            Assert.True(Find<TranslationAxis>("Longitudinal").CurrentPosition > 0.52f);
            Assert.True(Find<TranslationAxis>("Transversal").CurrentPosition < 0.46f);
        }

        [Fact]
        public void SubStepControlLockStopsThatJoystickDirection()
        {
            using var bed = new SimulationBed();

            // Locking the stick's y direction leaves Transversal exactly at 0.5 while Longitudinal
            // still moves, which shows that y drives Transversal.
            bed.SelectSubStep(null, new WorkflowSimulationControl("TableStick+y", LockState.Locked));
            DragStick("TableStick", new Vector2(100f, 100f), 1f);

            Assert.True(Find<TranslationAxis>("Longitudinal").CurrentPosition > 0.52f);
            Assert.Equal(0.5f, Find<TranslationAxis>("Transversal").CurrentPosition);
        }

        [Fact]
        public void CeilingArmToggleTurnsTheArmStickFromRollToSwivel()
        {
            using var bed = new SimulationBed(CeilingSimulationScene.Name);

            DragStick("ArmStick", new Vector2(0f, 100f), 1f);
            // Lets the roll axis come to rest before its position is read, so the comparison after
            // the toggle sees no leftover motion.
            Engine.RunFor(1f);
            PointerInput.Click(Find<VirtualToggle>("ArmStickToggle").gameObject);
            var roll = Find<RotationAxis>("LaoRao").CurrentPosition;
            DragStick("ArmStick", new Vector2(0f, 100f), 1f);

            Assert.True(roll > 0.47f);
            // After the toggle, the same upward drag must leave roll unchanged to three decimals
            // and move Swivel instead.
            Assert.Equal(roll, Find<RotationAxis>("LaoRao").CurrentPosition, 3);
            Assert.True(Find<RotationAxis>("Swivel").CurrentPosition > 0.51f);
        }

        [Fact]
        public void MultitomRaxUnitToggleChoosesWhatTheButtonsMove()
        {
            using var bed = new SimulationBed(MultitomRaxSimulationScene.Name);

            PointerInput.Click(Find<VirtualToggle>("detectorUnit").gameObject);
            Hold("moveUp", 1f);
            PointerInput.Click(Find<VirtualToggle>("tubeUnit").gameObject);
            // Each toggle picks the unit that the next button moves: the detector for moveUp and
            // the tube for moveLeftX. The other unit's matching axis must stay at 0.5.
            Hold("moveLeftX", 1f);

            Assert.True(Find<TranslationAxis>("DetectorHeight").CurrentPosition > 0.52f);
            Assert.Equal(0.5f, Find<TranslationAxis>("TubeHeight").CurrentPosition);
            Assert.True(Find<TranslationAxis>("TubeYellow").CurrentPosition > 0.52f);
            Assert.Equal(0.5f, Find<TranslationAxis>("DetectorYellow").CurrentPosition);
        }

        // Job 26: virtual input from pointer input.
        [Fact]
        public void JoystickGivesItsDeflectionPastTheDeadZoneAndNoneWhenReleased()
        {
            using var bed = new SimulationBed();
            var stick = Find<VirtualJoystick>("LeftStick");
            // The stick's world position is turned into screen pixels through TouchCamera, so
            // mouse positions can be given as offsets from its centre.
            Vector2 start = Find<Camera>("TouchCamera").WorldToScreenPoint(stick.transform.position);

            Engine.SetMouse(start, true);
            // Each mouse change is followed by one frame, so the input is processed before the
            // stick is read.
            Engine.RunFrame();
            Engine.SetMouse(start + new Vector2(10f, 0f), true);
            Engine.RunFrame();
            // A 10 pixel move stays inside the dead zone and gives no deflection.
            Assert.Equal(Vector2.zero, stick.Position);
            Engine.SetMouse(start + new Vector2(80f, 0f), true);
            Engine.RunFrame();
            Assert.InRange(stick.Position.x, 0.2f, 0.5f);
            Assert.Equal(0f, stick.Position.y);
            // Moving 800 pixels down goes past the stick's reach, so y clamps to -1.
            Engine.SetMouse(start + new Vector2(0f, -800f), true);
            Engine.RunFrame();
            Assert.Equal(-1f, stick.Position.y, 3);
            // Releasing the button returns the stick to zero wherever the pointer is.
            Engine.SetMouse(start, false);
            Engine.RunFrame();
            Assert.Equal(Vector2.zero, stick.Position);
        }
    }
}
