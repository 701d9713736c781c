using Zallabex.Common.Localization;
using UnityEngine;

namespace Zallabex.TrainingApp.Domain.Workflows
{
	/// <summary>
	/// Describes a workflow hotspot.
	/// </summary>
	public abstract class WorkflowHotspotBase
	{
		/// <summary>
		/// The text is stored without a null check, so Text may be null. Position and
		/// interactability are stored exactly as given.
		/// </summary>
		protected WorkflowHotspotBase(Vector2 position, bool interactable, IImmediateTranslations text)
		{
			Position = position;
			Interactable = interactable;
			Text = text;
		}

		/// <summary>
		/// Gets a value indicating whether this hotspot is interactable.
		/// </summary>
		/// <value><c>true</c> if this hotspot is interactable, <c>false</c> otherwise.</value>
		public bool Interactable { get; }

		/// <summary>
		/// Gets the position of this hotspot.
		/// </summary>
		/// <value>Position of this hotspot.</value>
		public Vector2 Position { get; }

		/// <summary>
		/// The text of this hotspot.
		/// </summary>
		/// <value>Text of this hotspot</value>
		public IImmediateTranslations Text { get; }
	}
}
