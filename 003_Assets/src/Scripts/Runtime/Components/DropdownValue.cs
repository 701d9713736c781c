/*
 * Uses a legacy UI Text as the dropdown's value display. Null or empty text counts as no value,
 * and setting text also raises OnValueChanged with the new string.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.Components
{
    [RequireComponent(typeof(Text))]
    internal sealed class DropdownValue : InputFieldValueBase<Text>
    {
        protected override string GetText() => Field.text;

        protected override bool HasValue() => !string.IsNullOrEmpty(Field.text);

        protected override void SetText(string value)
        {
            Field.text = value;
            OnValueChanged(value);
        }
    }
}
