/*
 * Keeps the child image and text styles in their alternative look while the Toggle on this
 * GameObject is on, and in their normal look while it is off. Wiring is lazy: Awake or the first
 * style change runs Wire whenever the text style is still unset.
 */
using Zallabex.ALRAREL.StyleComponents;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(Toggle))]
    internal sealed class SceneToggleStyle : MonoBehaviour
    {
        [Required] private ConditionalSelectableColorStyle[] _imageStyles;

        [Required] private ConditionalTextStyleBase _textStyle;

        private void Awake()
        {
            if (_textStyle == null)
            {
                Wire();
            }
        }

        private void UseAlternativeStyle(bool value)
        {
            if (_textStyle == null)
            {
                Wire();
            }

            foreach (var imageStyle in _imageStyles)
            {
                imageStyle.UseAlternativeStyle(value);
            }

            _textStyle.UseAlternativeStyle(value);
        }

        private void Wire()
        {
            var toggle = GetComponent<Toggle>();
            // The toggle passes its new isOn value, so on selects the alternative style.
            toggle.onValueChanged.AddListener(UseAlternativeStyle);
            _imageStyles = GetComponentsInChildren<ConditionalSelectableColorStyle>();
            _textStyle = GetComponentInChildren<ConditionalTextStyleBase>();
        }
    }
}
