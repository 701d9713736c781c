/*
 * Path resolver for installable sites that passes the "assetBundles" root folder to the shared
 * base resolver.
 */
using Zallabex.TrainingApp.Domain.SitePlanner;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class InstallableSitePathResolver : InstallableEntityPathResolverBase<InstallableSite>
    {
        public InstallableSitePathResolver() : base("assetBundles")
        {
        }
    }
}
