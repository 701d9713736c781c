/*
 * Styles and auto-hides a UI scrollbar: SetupUI caches the Scrollbar, Image, RectTransform and
 * CanvasGroup on the same object and subscribes to value changes, and InitializeUI, which uses
 * those cached components and so needs SetupUI first, sets width and direction and starts the bar
 * hidden. Each value change shows the bar only when its handle is smaller than the track. Static
 * helpers pick the light or dark UI1 color and vary only its opacity.
 */
using UnityEngine.UI;
using UnityEngine;

namespace ALRAREL
{
    public class ALRAREL_Scrollbar : ALRAREL_Element, I_ALRAREL_Scrollbar
    {
        public Scrollbar.Direction _direction = Scrollbar.Direction.BottomToTop;
        /// <summary>
        /// Width applied by InitializeUI; private and unserialized, so it stays 8.
        /// </summary>
        int _thickness = 8;
        private Scrollbar _scrollbar;
        private Image _backgroundImage;
        private RectTransform _rectTransform;

        private CanvasGroup _canvasGroupForVisibility;

        public override void SetupUI()
		{
            _scrollbar = GetComponent<Scrollbar>();
            _backgroundImage = GetComponent<Image>();
            _rectTransform = GetComponent<RectTransform>();
            _canvasGroupForVisibility = GetComponent<CanvasGroup>();

            // The new value is ignored; OnValueChanged rereads the handle size.
            _scrollbar.onValueChanged.AddListener(newSize =>
            {
                OnValueChanged();
            });
        }

        public override void InitializeUI()
		{
            _rectTransform.SetWidth(_thickness);
            _scrollbar.direction = _direction;
            // Stays invisible until the first value change.
            _canvasGroupForVisibility.alpha = 0.0f;
		}

        public override void SetColors(SchemeType scheme)
		{
            // Null checks let SetColors run before SetupUI has cached the components.
            if (_scrollbar != null)
                _scrollbar.colors = GetScrollbarColors(scheme);

            if (_backgroundImage != null)
                _backgroundImage.color = GetScrollbarBackgroundColor(scheme);
        }

        public void OnValueChanged()
        {
            // Size is the fraction of the track taken by the handle: 0.4 gives alpha 1 and shows
            // the bar, 1.0 gives alpha 0.
            _canvasGroupForVisibility.alpha = _scrollbar.size < 1.0f ? 1.0f : 0.0f;
        }

        public static ColorBlock GetScrollbarColors(SchemeType scheme)
        {
            ColorBlock buttonColors = new ColorBlock();

            // Both share one base color; normal gets Opacity6, while highlighted, pressed and
            // selected get Opacity5.
            Color handleColor         = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            Color handleFocusedColor  = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;

            handleColor.a = Colors.Opacity6;
            handleFocusedColor.a = Colors.Opacity5;

            buttonColors.normalColor = handleColor;
            buttonColors.highlightedColor = handleFocusedColor;
            buttonColors.pressedColor = handleFocusedColor;
            buttonColors.selectedColor = handleFocusedColor;
            buttonColors.colorMultiplier = 1;
            buttonColors.fadeDuration = Motion.GetDurationInSecs(Durations.FAST);

            return buttonColors;
        }

        public static Color GetScrollbarBackgroundColor(SchemeType scheme)
        {
            Color background = scheme == SchemeType.LIGHT ? Colors.UI1_Light : Colors.UI1_Dark;
            
            background.a = Colors.Opacity7;

            return background;
        }
    }
}
