/*
 * Read-only SNS settings, an ARN and an endpoint region, both annotated as never null.
 */
using JetBrains.Annotations;
using Zallabex.TrainingApp.Authentication;

namespace Zallabex.TrainingApp.Authentication
{
    public interface ISNSConfiguration
    {
        [NotNull] string ARN { get; }
        [NotNull] string EndpointRegion { get; }
    }
}
