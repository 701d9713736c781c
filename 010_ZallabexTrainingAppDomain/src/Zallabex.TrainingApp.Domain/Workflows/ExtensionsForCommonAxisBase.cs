using Zallabex.TrainingApp.Domain.Simulation;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
    /// <summary>
    /// extensions for <see cref="CommonAxisBase" />
    /// </summary>
    internal static class ExtensionsForCommonAxisBase
    {
        /// <summary>
        /// apply optional start position
        /// </summary>
        /// <param name="axis"> axis to apply start position to</param>
        /// <param name="startPosition"> start position to apply. if <code>null</code> current start position is used </param>
        /// <returns>
        /// `axis`
        /// </returns>
        [NotNull]
        internal static T ApplyStartPosition<T>([NotNull] this T axis, [CanBeNull] float? startPosition) where T : CommonAxisBase
        {
            // the axis is changed in place; null keeps its current start position.
            if (startPosition.HasValue)
            {
                axis.StartPosition = startPosition.Value;
            }

            return axis;
        }
    }
}
