using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <inheritdoc cref="VirtualToggleVisualizer"/>
    public sealed class VirtualToggleSpriteVisualizer : VirtualToggleVisualizer
    {
        /// <summary>Sprite to be displayed in the target image component when the button is being hold.</summary>
        [FormerlySerializedAs("pressedImg")]
        [Tooltip("Sprite to be displayed in the target image component when the button is being hold.")]
        [SerializeField] private Sprite _pressedSprite;

        /// <summary>Sprite to be displayed in the target image component when the button is not being hold.</summary>
        [FormerlySerializedAs("releaseImg")]
        [Tooltip("Sprite to be displayed in the target image component when the button is not being hold.")]
        [SerializeField] private Sprite _releasedSprite;

        /// <inheritdoc cref="VirtualToggleVisualizer.UpdateVisualization(Image,bool)"/>
        protected override void UpdateVisualization([NotNull] Image image, bool isToggleOn)
            => image.sprite = isToggleOn ? _pressedSprite : _releasedSprite;
    }
}
