/*
 * Adds a serialized regular/alternative switch to TextStyleBase. The sealed parameterless
 * GetCurrentFontStyle forwards the stored flag to the abstract overload, so subclasses only have
 * to map a bool to an IFontStyle.
 */
using JetBrains.Annotations;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Text))]
    public abstract class ConditionalTextStyleBase : TextStyleBase
    {
        [SerializeField]
        private bool _useAlternativeStyle;

        /// <summary>
        /// Implementations must return a non-null style for both flag values.
        /// </summary>
        [NotNull]
        protected abstract IFontStyle GetCurrentFontStyle(bool useAlternativeStyle);

        public void UseAlternativeStyle(bool value)
        {
            _useAlternativeStyle = value;
            // Invalidate follows the change so the other font style gets applied.
            Invalidate();
        }
        
        protected sealed override IFontStyle GetCurrentFontStyle()
        {
            return GetCurrentFontStyle(_useAlternativeStyle);
        }
    }
}
