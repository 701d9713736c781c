/*
 * Pushes the resolved translation into the text adapter on the same object.
 */
using UnityEngine;

namespace Zallabex.Common.Localization
{
    [RequireComponent(typeof(TextAdapterBase))]
    public sealed class LocalizedText : LocalizedTextBase
    {
        //========================================================================

        protected override void UpdateText(string text) => _adapter.SetText(text ?? string.Empty);

        protected override void OnRewire()
        {
            base.OnRewire();
            _adapter = GetComponent<TextAdapterBase>();
        }

        //========================================================================

        private TextAdapterBase _adapter;
    }
}
