/*
 * JSON-serializable holder for the device's table types. The array may be null.
 */
using JetBrains.Annotations;
using Newtonsoft.Json;

namespace Zallabex.TrainingApp.Domain
{
	public class DeviceConfiguration
	{
		[CanBeNull]
		[JsonProperty]
		public string[] tableType { get; set; }
	}
}
