using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Domain
{
    /// <summary>
    /// Read through Newtonsoft.Json. Both members stay null when absent from the JSON. LicenseStart
    /// is kept as raw text and not parsed here.
    /// </summary>
    public class LicenseInformation
    {
        /// <summary>
        /// Gets or sets the start of the license.
        /// </summary>
        [JsonProperty]
        public string LicenseStart { get; set; }

        /// <summary>
        /// Gets or sets the duration of the license in days.
        /// </summary>
        [JsonProperty]
        public int? LicenseDuration { get; set; }
    }
}
