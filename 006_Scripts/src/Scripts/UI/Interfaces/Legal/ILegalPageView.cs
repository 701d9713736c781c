/*
 * Legal page view built from keyed parts. CreateHeader and CreateContent store translations under
 * a string key, HeaderSelected reports the key of a chosen header, and ShowContent displays the
 * content for a key. Accept and reject buttons can be shown, hidden and set separately.
 */
using System;
using Zallabex.Common.Localization;
using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.Legal
{
    public interface ILegalPageView : IView
    {
        #region Events

        event Action Accepted;
        event Action<string> HeaderSelected;
        event Action Rejected;

        #endregion

        #region Methods

        void Clear();

        /// <summary>
        /// A header and its content are tied only by the shared key string, so the same key must
        /// reach CreateHeader, CreateContent and ShowContent.
        /// </summary>
        void CreateContent(string key, IImmediateTranslations content);

        void CreateHeader(string key, IImmediateTranslations header);

        void HideButtons();

        /// <summary>
        /// Sets the accept and reject states together in one call.
        /// </summary>
        void SetButtonState(bool accept, bool reject);

        void ShowButtons();

        void ShowContent(string key);
        #endregion
    }
}
