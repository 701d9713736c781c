/*
 * Json.NET binding for a pair of access key id and secret access key.
 */
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data
{
    public sealed class AwsCredentialsData
    {
        [JsonProperty] public string ACCESSKEYID { get; set; }
        [JsonProperty] public string SECRETACCESSKEY { get; set; }
    }
}
