using Zallabex.TrainingApp.Domain.Equipment;

namespace Zallabex.TrainingApp.Data.Equipment
{
    /// <summary>
    /// Resolves the paths of installable products inside the 'devices' folder.
    /// </summary>
    public sealed class InstallableProductPathResolver : InstallableEntityPathResolverBase<InstallableProduct>
    {
        /// <summary>
        /// Uses the same "devices" root as the device path resolvers.
        /// </summary>
        public InstallableProductPathResolver() : base("devices") {}
    }
}
