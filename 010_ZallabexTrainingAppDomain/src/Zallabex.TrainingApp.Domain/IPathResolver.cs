using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Provides a method to resolve a absolute path to a relative system root.
    /// </summary>
    public interface IPathResolver
    {
        /// <summary>
        /// Map from a absolute path to a asset or directory to a relative path
        /// to the internal asset root.
        /// </summary>
        /// <param name="relativePath">A relative asset path.</param>
        /// <returns>The absolute path to the asset's root.</returns>
        [NotNull]
        [Pure]
        string ResolvePath([NotNull] string relativePath);
    }
}
