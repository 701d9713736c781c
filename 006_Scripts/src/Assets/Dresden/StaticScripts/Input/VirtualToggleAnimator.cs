/*
 * Animates a toggle's outline and fill toward the style of its new state whenever the toggle
 * reports a change. Awake subscribes to the toggle's Changed event. Each change builds a DOTween
 * sequence that tweens both image colours and the outline's horizontal anchor position together
 * over the configured duration.
 */
using System;
using DG.Tweening;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.Simulation.Input
{
    /// <summary>Animates outline and filling of a virtual toggle whenever its state changes.</summary>
    [RequireComponent(typeof(VirtualToggle))]
    public sealed class VirtualToggleAnimator : MonoBehaviour
    {
        /// <summary>
        /// Serializable so that each state's colours and outline offset can be set in the
        /// inspector. One instance is used for off and one for on.
        /// </summary>
        [Serializable]
        private sealed class VisualStyle
        {
            /// <summary>
            /// Target X of the outline's anchored position for this state, as a whole number.
            /// </summary>
            [SerializeField, Tooltip("Position of the X anchor of the outline component.")] private int _horizontalAnchorPosition;
            [SerializeField] private Color _fillColor = Color.white;
            [SerializeField] private Color _outlineColor = Color.black;

            internal int HorizontalAnchorPosition => _horizontalAnchorPosition;
            internal Color FillColor => _fillColor;
            internal Color OutlineColor => _outlineColor;
        }

        private VirtualToggle _toggle;

        /// <summary>Duration of the animation sequence (seconds).</summary>
        [FormerlySerializedAs("animationDuration")]
        [Header("Visual Settings")]
        [Tooltip("Duration of the animation sequence (seconds).")]
        [SerializeField] private float _animationDuration = 0.2f;

        /// <summary>Outline image used to animate toggle button state.</summary>
        [FormerlySerializedAs("outline")]
        [Header("Components")]
        [Required, SerializeField, Tooltip("Outline image used to animate toggle button state.")] private Image _outline;

        /// <summary>Filling image used to animate toggle button state.</summary>
        [FormerlySerializedAs("filling")]
        [Required, SerializeField, Tooltip("Filling image used to animate toggle button state.")] private Image _filling;

        /// <summary>Visual style for the off state.</summary>
        [Tooltip("Visual style for the off state.")]
        [SerializeField] private VisualStyle _offStyle = new VisualStyle();

        /// <summary>Visual style for the on state.</summary>
        [Tooltip("Visual style for the on state.")]
        [SerializeField] private VisualStyle _onStyle = new VisualStyle();

        private void AnimateChange()
        {
            var sequence = DOTween.Sequence();

            // Animate target style
            var style = _toggle.IsToggleOn ? _onStyle : _offStyle;
            // Join starts all three tweens at the same time, so a change lasts _animationDuration
            // rather than three times as long.
            sequence.Join(_outline.DOColor(style.OutlineColor, _animationDuration));
            sequence.Join(_filling.DOColor(style.FillColor, _animationDuration));
            // Only the X anchor is tweened, so the outline slides sideways while its Y position
            // stays as it is.
            sequence.Join(_outline.GetComponent<RectTransform>().DOAnchorPosX(style.HorizontalAnchorPosition, _animationDuration));
        }

        /// <inheritdoc cref="MonoBehaviour.Awake"/>
        private void Awake()
        {
            _toggle = GetComponent<VirtualToggle>();
            // Only later changes are animated. Awake applies no initial style, so the images keep
            // their scene colours until the first change.
            _toggle.Changed += AnimateChange;
        }
    }
}
