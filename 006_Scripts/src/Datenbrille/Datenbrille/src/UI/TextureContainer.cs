using System;
using JetBrains.Annotations;
using Object = UnityEngine.Object;
using Texture = UnityEngine.Texture;

namespace Zallabex.TrainingApp.UI.Components
{
	/// <summary>
	/// Container for <see cref="Texture"/>s, that destroys the texture on dispose.
	/// </summary>
	internal sealed class TextureContainer : IDisposable
	{
		/// <param name="texture">The texture which will be managed.</param>
		public TextureContainer([NotNull] Texture texture)
		{
			// Unity's bool conversion also rejects textures that were already destroyed.
			if (!texture) throw new ArgumentNullException(nameof(texture));
			
			_texture = texture;
		}

		/// <summary>
		/// The container owns the texture, so any other holder of it loses it here.
		/// </summary>
		public void Dispose() { Object.Destroy(_texture); }

		[NotNull]
		private readonly Texture _texture;
	}
}
