/*
 * Base for visuals that follow a sibling VirtualButton. Awake subscribes to the button's Pressed
 * and Released events, and on each one the subclass's UpdateVisualization receives the required
 * target image and the button's current IsPressed.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>
    /// Base implementation of a <see cref="VirtualButton"/> visualizer.
    /// </summary>
    [RequireComponent(typeof(VirtualButton))]

    public abstract class VirtualButtonVisualizer : MonoBehaviour
    {
        [FormerlySerializedAs("targetImage")]
        [SerializeField]
        [Required]
        [Tooltip("Image component used to visualize hold button state.")]
        private Image _targetImage;

        private VirtualButton _button;

        /// <summary>
        /// Called only on press and release transitions; VirtualButton sets IsPressed before
        /// raising either event, so pressed is already the new state.
        /// </summary>
        protected abstract void UpdateVisualization([NotNull] Image image, Boolean pressed);

        #region MonoBehaviour
        private void Awake()
        {
            _button = GetComponent<VirtualButton>();
            _button.Pressed += UpdateVisualization;
            _button.Released += UpdateVisualization;
        }
        #endregion

        private void UpdateVisualization()
        {
            UpdateVisualization(_targetImage, _button.IsPressed);
        }
    }
}
