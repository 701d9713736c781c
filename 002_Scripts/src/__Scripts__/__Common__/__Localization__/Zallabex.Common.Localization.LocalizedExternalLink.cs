/*
 * Stores the localized text as a link and opens it with the platform's URL handler when OpenLink
 * is called.
 */
using UnityEngine;

namespace Zallabex.Common.Localization
{
    internal sealed class LocalizedExternalLink : LocalizedTextBase
    {
        private string _link;

        //========================================================================

        public void OpenLink()
        {
            Application.OpenURL(_link);
        }

        protected override void UpdateText(string text)
        {
            _link = text;
        }
    }
}
