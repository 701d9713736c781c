/*
 * Swaps the sprite on the target image between two inspector sprites, chosen by the pressed state
 * that the base visualizer passes on each press or release.
 */
using System;
using Zallabex.TrainingApp.Simulation;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// A virtual button visualizer that changes sprite depending on the pressed state.
    /// </summary>
    public sealed class VirtualButtonSpriteVisualizer : VirtualButtonVisualizer
    {
        [FormerlySerializedAs("pressedImg")]
        [SerializeField]
        [Tooltip("Sprite to be displayed in the target image component when the button is being hold.")]
        private Sprite _pressedSprite;

        [FormerlySerializedAs("releaseImg")]
        [SerializeField]
        [Tooltip("Sprite to be displayed in the target image component when the button is not being hold.")]
        private Sprite _releasedSprite;

        #region VirtualButtonVisualizer
        /// <summary>
        /// An unassigned sprite field is null, so the image shows no sprite for that state.
        /// </summary>
        protected override void UpdateVisualization(Image image, Boolean pressed)
        {
            image.sprite = pressed ? _pressedSprite : _releasedSprite;
        }
        #endregion
    }
}
