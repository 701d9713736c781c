/*
 * Defines enums for workflow hotspot glyphs and simulation locking.
 */
namespace Zallabex.TrainingApp.Data.Workflows
{
    internal enum WorkflowHotspotGlyph
    {
        Undefined = 0,
        Arrow,
        Spot,
        Pointer
    }

    internal enum WorkflowSimulationLockState
    {
        /// <summary>
        /// This is zero, so a default value reads as Locked.
        /// </summary>
        Locked = 0,
        Unlocked
    }
}
