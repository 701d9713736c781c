/*
 * Axis data with no fields of its own beyond AxisDataBase.
 */
namespace Zallabex.TrainingApp.Data.Equipment
{
    using JetBrains.Annotations;

    internal sealed class VirtualAxisData : AxisDataBase
    {
    }
}
