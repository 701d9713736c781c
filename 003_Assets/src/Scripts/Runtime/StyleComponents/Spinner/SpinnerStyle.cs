/*
 * Styles and rotates a spinner made of two Images: the one on this object is the background and
 * the one other Image among its children is the active bar. Applying copies the turn duration,
 * gives both images the sprite chosen for _size, sizes the background to that sprite and sets both
 * colors. Each update then turns the object by the share of a full turn that matches the frame
 * time.
 */
using System.Linq;
using Zallabex.ALRAREL.Components;
using Zallabex.ALRAREL.StyleSettings;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Image))]
    internal sealed class SpinnerStyle : StyleBase
    {
        // ReSharper disable UnassignedField.Global
        [Required, SerializeField]
        private SpinnerStylesSettings _styles;

        private Image _activeBar;
        private Image _background;
        private float _turnDuration;
        private Transform _transform;
        #pragma warning disable IDE0044 // Add readonly modifier
        [SerializeField]
        private SpinnerSize _size;
        #pragma warning restore IDE0044 // Add readonly modifier
        // ReSharper restore UnassignedField.Global

        protected override IStyle GetCurrentStyle()
        {
            return _styles;
        }

        protected override void OnApplyStyle()
        {
            _turnDuration = _styles.TurnDuration;
            _activeBar.sprite = _background.sprite = _styles.GetSprite(_size);
            _background.SetNativeSize();
            _activeBar.color = _styles.ActiveBar;
            _background.color = _styles.BarBackground;
        }

        protected override void OnAwake()
        {
            _transform = transform;
        }

        protected override void OnRewire()
        {
            _background = GetComponent<Image>();
            // GetComponentsInChildren also returns this object's own Image, so that one is
            // excluded; Single throws unless exactly one other Image remains.
            _activeBar = GetComponentsInChildren<Image>().Single(i => !ReferenceEquals(i, _background));
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_transform is null) _transform = transform;
            var vector = _transform.localEulerAngles;
            // Example: a 2 second turn and a 0.02 second frame lower z by 360 × 0.02 / 2 = 3.6
            // degrees, so one full turn takes 2 seconds.
            vector.z -= 360f * Time.deltaTime / _turnDuration;
            _transform.localEulerAngles = vector;
        }
    }
}
