/*
 * Tints the target image with one of two inspector colors, chosen by the pressed state that the
 * base visualizer passes on each press or release.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <inheritdoc />
    /// <summary>
    /// A virtual button visualizer that changes color depending on the pressed state.
    /// </summary>
    public sealed class VirtualButtonColorVisualizer : VirtualButtonVisualizer
    {
        [FormerlySerializedAs("pressedColor")]
        [SerializeField]
        [Tooltip("Tint color to be used in the target image component when the button is being hold.")]
        private Color _pressedColor = Color.black;

        [FormerlySerializedAs("releaseColor")]
        [SerializeField]
        [Tooltip("Tint color to be used in the target image component when the button is not being hold.")]
        private Color _releasedColor = Color.black;

        #region VirtualButtonVisualizer
        /// <summary>
        /// Both colors default to black, so the tint only changes once at least one color is set in
        /// the inspector.
        /// </summary>
        protected override void UpdateVisualization(Image image, Boolean pressed)
        {
            image.color = pressed ? _pressedColor : _releasedColor;
        }
        #endregion
    }
}
