/*
 * Immutable progress value plus optional text. DummyEntityDownloadService reports progress from 0
 * to 1.
 */
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain
{
	public struct CurrentDownloadProgress
	{
		public CurrentDownloadProgress(float progress, [CanBeNull] string description = null)
		{
			Progress = progress;
			Description = description;
		}

		[CanBeNull]
		public string Description { get; }
		public float Progress { get; }
	}
}
