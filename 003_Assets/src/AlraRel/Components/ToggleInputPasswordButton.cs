/*
 * Switches a password input field between masked and plain display and shows the matching button:
 * the reveal button while masked and the obscure button while plain. Enabling the component clears
 * the text and masks it again.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    public sealed class ToggleInputPasswordButton : MonoBehaviour
    {
        [Required, SerializeField,
         Tooltip("Password input field to be controlled.")]                 private InputField   _input          = null;
        [ChildGameObjectsOnly, Required, SerializeField,
         Tooltip("Reveal password button to be displayed when the password is currently obscured.")]
                                                                                    private GameObject   _revealButton       = null;
        [ChildGameObjectsOnly, Required, SerializeField,
         Tooltip("Obscure password button to be displayed when the password is currently revealed.")]
                                                                                    private GameObject   _obscureButton      = null;
        
        public void Obscure()
        {
            SetInputType(InputField.ContentType.Password);
        }

        public void Reveal()
        {
            SetInputType(InputField.ContentType.Standard);
        }
        #region UnityMessages
        
        private void OnEnable()
        {
            // Clears the text before masking, so a revealed password is not shown again when the
            // component is re-enabled.
            _input.text = string.Empty;
            Obscure();
        }
        #endregion
        #region ManagedMethods

        private void SetInputType(InputField.ContentType type)
        {
            // Exactly one of the two buttons is active for any content type.
            _revealButton.SetActive(type == InputField.ContentType.Password);
            _obscureButton.SetActive(!(type == InputField.ContentType.Password));
            _input.contentType = type;
            // Redraws the visible text at once, so the new content type shows without waiting for
            // an edit.
            _input.ForceLabelUpdate();
        }

        #endregion
    }
}
