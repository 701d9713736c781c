/*
 * A movable axis that reports its current, top-speed and home values and accepts relative targets.
 * It also exposes its target state through IAxisTargetStateProvider.
 */
using Zallabex.TrainingApp.Domain.Simulation;

namespace Zallabex.TrainingApp.Simulation.Axis
{
    internal interface IAxis : IAxisTargetStateProvider
    {
        float CurrentPosition { get; }
        float MaximalSpeed { get; }
        float HomePosition { get; }
        
        bool IsAtPositionWithinErrorMargin(float position);
        
        /// <summary>
        /// speedFactor defaults to 1 and preferredDirection to 0. Optional values are compiled into
        /// each caller, so changing them needs the callers rebuilt.
        /// </summary>
        void SetRelativeTargetPosition(float position, float speedFactor = 1f, int preferredDirection=0);
        void SetRelativeTargetSpeedFactor(float factor);
    }
}
