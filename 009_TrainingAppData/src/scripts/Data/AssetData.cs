/*
 * Json.NET record for one asset, holding its name, target platform and path, bound to internal
 * properties through JsonProperty.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    public sealed class AssetData
    {
        [JsonProperty, CanBeNull]
        internal string Name { get; set; }

        [JsonProperty]
        internal AssetPlatform Platform { get; set; }

        [JsonProperty, CanBeNull]
        internal string Path { get; set; }
    }
}
