/*
 * Shows a loading spinner by turning its active bar under a background image every frame and
 * colouring both images by scheme. SetupUI must run before the other methods; until it does, the
 * rotation, colours and size are skipped. SetSize scales the background, and the bar scales with
 * it because it is the background's child.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ALRAREL
{
    public class ALRAREL_Spinner : ALRAREL_Element, I_ALRAREL_Spinner
    {
        public enum Size
        {
            SMALL = 0,
            MEDIUM = 1,
        }

        public Size _size = Size.MEDIUM;
        private Transform _activeBar;

        private Image _activeBarImage;
        private Image _backgroundImage;

        /* PUBLIC METHODS */
        public override void SetupUI()
        {
            // Expects this hierarchy: child 0 holds the background Image, and that child's child 0
            // holds the rotating bar Image.
            _backgroundImage = transform.GetChild(0).GetComponent<Image>();
            _activeBar = transform.GetChild(0).GetChild(0);
            _activeBarImage = _activeBar.GetComponent<Image>();
        }

        public override void InitializeUI()
        {
            SetSize(_size);
        }

        private void LateUpdate()
        {
            if (_activeBar != null)
            {
                // -360 degrees per second turns the bar one full turn clockwise each second.
                // Unscaled time keeps it spinning even when Time.timeScale is 0.
                _activeBar.rotation *= Quaternion.Euler(0f, 0f, -360f * Time.unscaledDeltaTime / 1f);
            }
        }

        public override void SetColors(SchemeType scheme)
        {
            if (_activeBarImage == null)
            {
                return;
            }

            // Foreground
            _activeBarImage.color = (scheme == SchemeType.LIGHT)
                ? Colors.UI2_Light
                : Colors.UI2_Dark;

            // Background
            var backgroundColor = (scheme == SchemeType.LIGHT) ? Colors.UI1_Light : Colors.UI1_Dark;
            backgroundColor.a = Colors.Opacity6;
            _backgroundImage.color = backgroundColor;
        }

        public void SetSize(Size size)
        {
            _size = size;
            if (_activeBar == null)
            {
                return;
            }

            switch (size)
            {
                case Size.SMALL:
                    _backgroundImage.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
                    break;
                case Size.MEDIUM:
                    _backgroundImage.transform.localScale = new Vector3(1f, 1f, 1f);
                    break;
            }
        }
    }
}
