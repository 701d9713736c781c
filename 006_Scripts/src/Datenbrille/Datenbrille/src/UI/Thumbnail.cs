using System;
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// Thumbnail component for changing textures with automatic aspect ratio calculation.
	/// </summary>
	[RequireComponent(typeof(RawImage))]
	[RequireComponent(typeof(AspectRatioFitter))]
	public sealed class Thumbnail : MonoBehaviour, IDisposable
	{
		/// <summary>
		/// Changes the texture.
		/// </summary>
		/// <param name="texture">The new thumbnail texture. Texture may be null to remove the texture.</param>
		[UsedImplicitly]
		internal void ChangeSprite([NotNull] Texture texture)
		{
			// The thumbnail owns every texture passed in and destroys the previous one when it is
			// replaced or when the thumbnail is destroyed.
			_currentTexture?.Dispose();
			_currentTexture = null;
			GetComponent<RawImage>().texture = texture;
			if (!texture) return;

			var aspectRatio = GetComponent<AspectRatioFitter>();
			// The float cast avoids integer division. For example, 1920x1080 gives about 1.78
			// instead of 1.
			aspectRatio.aspectRatio = texture.width / (float) texture.height;
			_currentTexture = new TextureContainer(texture);
		}

		public void Dispose()
		{
			_currentTexture?.Dispose();
			_currentTexture = null;
		}

		private void OnDestroy() { Dispose(); }

		[CanBeNull]
		private IDisposable _currentTexture;
	}
}
