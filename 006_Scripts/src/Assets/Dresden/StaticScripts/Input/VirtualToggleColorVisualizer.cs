using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>Tints an image according to the state of the virtual toggle.</summary>
    [RequireComponent(typeof(VirtualToggle))]
    public sealed class VirtualToggleColorVisualizer : MonoBehaviour
    {
        private VirtualToggle _toggle;

        /// <summary>Image component used to visualize the state of the virtual toggle.</summary>
        [FormerlySerializedAs("target")]
        [Required, SerializeField, Tooltip("Image component used to visualize the state of the virtual toggle.")] private Image _image;

        /// <summary>Tint color for the toggle button being switched on.</summary>
        [FormerlySerializedAs("activeColor")]
        [SerializeField, Tooltip("Tint color for the toggle button being switched on.")] private Color _toggledOnColor = Color.black;

        /// <summary>Tint color for the toggle button being switched off.</summary>
        [FormerlySerializedAs("inactiveColor")]
        [SerializeField, Tooltip("Tint color for the toggle button being switched off.")] private Color _toggledOffColor = Color.black;

        /// <summary>Initializes <see cref="_toggle"/>.</summary>
        private void Awake()
        {
            _toggle = GetComponent<VirtualToggle>();
            _toggle.Changed += UpdateColor;

            // The color is applied immediately, so the image matches the current state before any
            // Changed event fires.
            UpdateColor();
        }

        private void UpdateColor()
        {
            _image.color = _toggle.IsToggleOn ? _toggledOnColor : _toggledOffColor;
        }
    }
}
