/*
 * JSON response shape that holds a single access token string.
 */
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Data.SitePlanner
{
    public sealed class TokenVAL
    {
        [JsonProperty] internal string Token { get; set; }
    }
}
