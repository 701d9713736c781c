using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    ///     Visualization facility that reacts to changes of the corresponding instance of <see cref="VirtualToggle"/>.
    /// </summary>
    [RequireComponent(typeof(VirtualToggle))]
    public abstract class VirtualToggleVisualizer : MonoBehaviour
    {
        private VirtualToggle _toggleButton;

        /// <summary>Image component used to visualize hold button state.</summary>
        [FormerlySerializedAs("targetImage")]
        [Required, SerializeField, Tooltip("Image component used to visualize hold button state.")] private Image _targetImage;

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            _toggleButton = GetComponent<VirtualToggle>();
            // No initial update is made here, so the image keeps its scene state until the first
            // Changed event.
            _toggleButton.Changed += UpdateVisualization;
        }

        /// <summary>
        /// This bridges the parameterless Changed event to the abstract overload, passing the
        /// target image and the current state.
        /// </summary>
        private void UpdateVisualization()
            => UpdateVisualization(_targetImage, _toggleButton.IsToggleOn);

        /// <summary>Can be overridden to visualize the state of <paramref name="image"/>.</summary>
        /// <param name="image">Target image component.</param>
        /// <param name="isToggleOn">Indicates whether the toggle button is in the on or off state.</param>
        protected abstract void UpdateVisualization([NotNull] Image image, bool isToggleOn);
    }
}
