using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// A workflow asset containing an image.
	/// </summary>
	public sealed class WorkflowImageAsset : WorkflowAssetBase
	{
		/// <summary>
		/// The base constructor checks target and hotspots first, so their exceptions come before
		/// the image check.
		/// </summary>
		public WorkflowImageAsset([NotNull] string target, [NotNull] IObservable<Texture2D> image, bool canFade, [NotNull] IEnumerable<WorkflowHotspotBase> hotspots) : base(target, hotspots)
		{
			Image = image ?? throw new ArgumentNullException(nameof(image));
			CanFade = canFade;
		}

		/// <summary>
		/// Gets a value indicating whether this image may fade on target changes.
		/// </summary>
		public bool CanFade { get; }

		/// <summary>
		/// Gets the image to display.
		/// </summary>
		/// <value>Image to display.</value>
		[NotNull]
		public IObservable<Texture2D> Image { get; }
	}
}
