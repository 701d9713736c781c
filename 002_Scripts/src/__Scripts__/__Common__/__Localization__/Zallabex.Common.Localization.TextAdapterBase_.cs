/*
 * Generic adapter that remembers the last text, applies an optional case change, and hands the
 * result to a subclass together with the component of type T on the same object.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.Common.Localization
{
    internal abstract class TextAdapterBase<T> : TextAdapterBase
        where T : Component
    {
        private enum Modifier
        {
            None = 0,
            LowerCase = 1,
            UpperCase = 2
        }

        [SerializeField]
        private Modifier _modifier;

        private string _currentText;

        //========================================================================

        protected abstract void SetText([NotNull] T label, [CanBeNull] string text);

        internal sealed override void SetText(string text)
        {
            // The raw text is kept, and the case change is applied only when it is passed on.
            _currentText = text;
            UpdateText();
        }

        //------------------------------------------------------------------------

        [CanBeNull]
        private string Modify([CanBeNull] string text)
        {
            // Null passes through unchanged and reaches the subclass as null.
            if (text == null)
                return null;

            switch (_modifier)
            {
                case Modifier.None:
                    return text;

                case Modifier.LowerCase:
                    // ToLower and ToUpper follow the current culture; 'Hello' becomes 'hello' or
                    // 'HELLO'.
                    return text.ToLower();

                case Modifier.UpperCase:
                    return text.ToUpper();

                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        private void UpdateText()
        {
            // Looked up on each update rather than cached.
            var label = GetComponent<T>();
            SetText(label, Modify(_currentText));
        }
    }
}
