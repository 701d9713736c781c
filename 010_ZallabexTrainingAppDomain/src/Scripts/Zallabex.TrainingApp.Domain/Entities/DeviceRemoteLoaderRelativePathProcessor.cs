/*
 * Appends a fixed query suffix to relative paths only while path processing is enabled. Otherwise
 * the path is returned unchanged.
 */
using JetBrains.Annotations;


namespace Zallabex.TrainingApp.Domain
{
	public class DeviceRemoteLoaderRelativePathProcessor : IRemoteLoaderRelativePathProcessor
	{
		public bool EnablePathProcessing { get; set; }

		public string GetProcessedPath(string relativePath)
		{
			if (!EnablePathProcessing)
			{
				return relativePath;
			}
			return relativePath + "&noAxis=1";
		}
	}
}
