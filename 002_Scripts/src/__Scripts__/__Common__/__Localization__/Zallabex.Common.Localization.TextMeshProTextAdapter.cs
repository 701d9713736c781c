/*
 * Writes the adapted text into the required TextMeshPro UI label on the same object.
 */
using TMPro;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    internal sealed class TextMeshProTextAdapter : TextAdapterBase<TextMeshProUGUI>
    {
        protected override void SetText(TextMeshProUGUI label, string text)
        {
            label.text = text;
        }
    }
}
