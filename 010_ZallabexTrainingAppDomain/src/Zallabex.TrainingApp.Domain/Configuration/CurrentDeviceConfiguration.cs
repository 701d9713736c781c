/*
 * Device table types and the selected one, as strings. Either may be null.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
	public class CurrentDeviceConfiguration
	{
		[CanBeNull]
		public string[] tableType { get; set; }

		[CanBeNull]
		public string currentTableType { get; set; }
	}
}
