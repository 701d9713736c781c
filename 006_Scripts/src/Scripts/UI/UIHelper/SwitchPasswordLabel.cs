/*
 * Swaps a localized label to a configured translation when the login view raises ForgotPassword.
 */
using Zallabex.Common.Localization;
using UnityEngine;

namespace Zallabex.TrainingApp.UI
{
    public class SwitchPasswordLabel : MonoBehaviour
    {
        [SerializeField]
        private LoginView loginView;

        [SerializeField]
        private LocalizedText localizedText;

        [SerializeField]
        private TranslationReference _translation = new TranslationReference();

        private void Awake()
        {
            // Subscribed in Awake, so the swap only reacts to events raised after this object has
            // awakened.
            loginView.ForgotPassword += ChangePasswordLabel;
        }

        private void ChangePasswordLabel()
        {
            localizedText.ChangeTranslation( _translation );
        }
    }
}
