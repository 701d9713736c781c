/*
 * Shows the translation picked by the base class through the text adapter on the same object.
 */
using UnityEngine;

namespace Zallabex.Common.Localization
{
    [RequireComponent(typeof(TextAdapterBase))]
    public sealed class ImmediateLocalizedText : ImmediateLocalizedTextBase
    {
        //========================================================================

        protected override void OnRewire()
        {
            base.OnRewire();
            // Fetched during rewire, which runs in Awake before any Update can reach UpdateText.
            _adapter = GetComponent<TextAdapterBase>();
        }

        protected override void UpdateText(string text)
        {
            _adapter.SetText(text);
        }

        //========================================================================

        private TextAdapterBase _adapter;
    }
}
