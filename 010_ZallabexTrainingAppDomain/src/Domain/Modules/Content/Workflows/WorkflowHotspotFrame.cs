using UnityEngine;
using Zallabex.Common.Localization;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// A framed hotspot.
	/// </summary>
	public sealed class WorkflowHotspotFrame : WorkflowHotspotBase
	{
		/// <summary>
		/// Size is stored as given. Zero or negative components are not rejected.
		/// </summary>
		public WorkflowHotspotFrame(Vector2 position, Vector2 size, bool interactable, IImmediateTranslations text) : base(position, interactable, text)
		{
			Size = size;
		}

		/// <summary>
		/// Gets the size of this hotspot.
		/// </summary>
		/// <value>Size of this hotspot.</value>
		public Vector2 Size { get; }
	}
}
