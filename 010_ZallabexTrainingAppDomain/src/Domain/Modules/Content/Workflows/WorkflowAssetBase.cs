using JetBrains.Annotations;
using System;
using System.Linq;
using System.Collections.Generic;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Represents a workflow asset.
	/// </summary>
	public abstract class WorkflowAssetBase
	{
		[NotNull]
		private readonly WorkflowHotspotBase[] _hotspots;

		protected WorkflowAssetBase([NotNull] string target, [NotNull] IEnumerable<WorkflowHotspotBase> hotspots)
		{
			// Hotspots are checked before target, so if both are null the hotspots exception is
			// thrown.
			if (hotspots is null) throw new ArgumentNullException(nameof(hotspots));

			Target = target ?? throw new ArgumentNullException(nameof(target));
			// Copied to an array so later changes to the passed sequence do not change this
			// asset's hotspots. A lazy sequence is enumerated once, here.
			_hotspots = hotspots.ToArray();
		}

		/// <summary>
		/// Gets the target ID to put this asset at.
		/// </summary>
		/// <value>Target ID to put this asset at.</value>
		[NotNull]
		public string Target { get; }

		/// <summary>
		/// Gets the hotspots that are part of this asset.
		/// </summary>
		/// <value>Hotspots that are part of this asset.</value>
		[NotNull]
		public IEnumerable<WorkflowHotspotBase> Hotspots => _hotspots;
	}
}
