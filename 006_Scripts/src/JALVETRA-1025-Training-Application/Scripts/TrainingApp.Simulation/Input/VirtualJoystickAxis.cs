/*
 * Virtual joystick axes X, Y and Z. Z is marked as used implicitly so analyzers do not flag it as
 * unused.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Simulation.Input
{
    public enum VirtualJoystickAxis
    {
        X,
        Y,
        [UsedImplicitly]
        Z
    }
}
