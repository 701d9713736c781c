using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// A simple dialog that takes translations as immediate text, which is useful when passing around message classes that
    /// are not translations themselves, but contain them in their properties.
    /// </summary>
    public sealed class ImmediateTranslationDialog : DialogBase
    {
        /// <summary>
        /// Initializes the dialog.
        /// </summary>
        /// <param name="message">The message to display.</param>
        public void Initialize([NotNull] IImmediateTranslations message)
        {
            // This only replaces the message translations. Show must still be called to make the
            // dialog visible.
            _message.ResetTranslations(message);
        }

        [SerializeField, Required, Tooltip("Localization text component for the dialog text.")]
        private ImmediateLocalizedTextBase _message = null;
    }
}
