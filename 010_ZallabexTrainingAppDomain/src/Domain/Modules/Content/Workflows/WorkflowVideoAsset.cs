using System;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// A workflow asset playing a slice of a video.
	/// </summary>
	public sealed class WorkflowVideoAsset : WorkflowAssetBase
	{
		public WorkflowVideoAsset([NotNull] string target, [NotNull] string path, TimeSpan from, TimeSpan to,
		                          [NotNull] IEnumerable<WorkflowHotspotBase> hotspots, bool canSeek) : base(target, hotspots)
		{
			Path = path ?? throw new ArgumentNullException(nameof(path));
			From = from;
			To = to;
			CanSeek = canSeek;
		}

		/// <summary>
		/// Gets a value indicating whether the user may seek within the slice.
		/// </summary>
		public bool CanSeek { get; }

		/// <summary>
		/// Gets the start of the slice.
		/// </summary>
		public TimeSpan From { get; }

		/// <summary>
		/// Gets the video's path or URL.
		/// </summary>
		[NotNull]
		public string Path { get; }

		/// <summary>
		/// Gets the end of the slice.
		/// </summary>
		public TimeSpan To { get; }
	}
}
