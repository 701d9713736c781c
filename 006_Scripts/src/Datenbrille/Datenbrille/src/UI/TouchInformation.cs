using UnityEngine;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// A touch (or the mouse, finger -1) as found by <see cref="TouchUtil"/>.
	/// </summary>
	public readonly struct TouchInformation
	{
		public TouchInformation(int fingerID, Vector2 screenPosition)
		{
			FingerID = fingerID;
			ScreenPosition = screenPosition;
		}

		public int FingerID { get; }

		public Vector2 ScreenPosition { get; }
	}
}
