/*
 * SetPage replaces the translations shown in the page's text box with the content given.
 */
#nullable enable
using Zallabex.Common.Localization;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.Legal
{
    /// <summary>
    /// The content of a legal page.
    /// </summary>
    public sealed class PageTabContentEntry : MonoBehaviour
    {
        /// <summary>
        /// The null! only quiets the nullable check; the reference must be set in the Inspector,
        /// because SetPage uses it unchecked.
        /// </summary>
        [Required, ChildGameObjectsOnly, SerializeField, Tooltip("The text box showing the page content.")]
        private ImmediateLocalizedTextBase _text = null!;

        internal void SetPage([NotNull] IImmediateTranslations content)
        {
            _text.ResetTranslations(content);
        }
    }
}
