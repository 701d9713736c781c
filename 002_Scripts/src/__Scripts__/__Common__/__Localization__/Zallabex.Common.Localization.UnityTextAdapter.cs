using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.Common.Localization
{
    // The text adapter of a Unity UI Text (a label that a script reads as a Text, e.g. SetTrainingSelectionOrder's).
    [RequireComponent(typeof(Text))]
    internal sealed class UnityTextAdapter : TextAdapterBase<Text>
    {
        protected override void SetText(Text label, string text)
        {
            label.text = text;
        }
    }
}
