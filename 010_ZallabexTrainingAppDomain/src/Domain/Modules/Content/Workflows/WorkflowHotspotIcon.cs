using JetBrains.Annotations;
using UnityEngine;
using System;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// An iconized hotspot.
	/// </summary>
	public sealed class WorkflowHotspotIcon : WorkflowHotspotBase
	{
		public WorkflowHotspotIcon(Vector2 position, float rotation, [NotNull] Sprite glyph, bool interactable, IImmediateTranslations text) : base(position, interactable, text)
		{
			// Using == rather than is null means Unity's equality also rejects a destroyed Sprite,
			// not only a null reference.
			if (glyph == null) throw new ArgumentNullException(nameof(glyph));

			Rotation = rotation;
			Glyph = glyph;
		}

		/// <summary>
		/// Gets the rotation of this hotspot.
		/// </summary>
		/// <value>Rotation of this hotspot.</value>
		public float Rotation { get; }

		/// <summary>
		/// Gets the glyph of this hotspot.
		/// </summary>
		/// <value>Glyph of this hotspot.</value>
		[NotNull]
		public Sprite Glyph { get; }
	}
}
