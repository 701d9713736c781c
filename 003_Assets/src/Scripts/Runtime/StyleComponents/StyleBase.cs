/*
 * Base for components that restyle a UI element from a style object. On revalidation it asks the
 * subclass for the current style and moves its ThemeChanged subscription to that style's
 * Fundamentals. It moves its StyleUpdated subscription to the style itself and applies the style
 * if there is one. A theme change calls Invalidate, but a style update only sets a flag that the
 * next OnUpdate uses to reapply. Both subscriptions are dropped before destruction.
 */
using Zallabex.Common;
using JetBrains.Annotations;

namespace Zallabex.ALRAREL.StyleComponents
{
    public abstract class StyleBase : InvalidableBase
    {
        [CanBeNull]
        private IFundamentals _fundamentals;

        [CanBeNull]
        private IStyle _currentStyle;

        /// <summary>
        /// Set when the current style reports an update; ApplyStyle clears it after applying.
        /// </summary>
        private bool _styleUpdated;

        [CanBeNull]
        protected abstract IStyle GetCurrentStyle();

        protected abstract void OnApplyStyle();

        protected override void OnBeforeDestroy()
        {
            base.OnBeforeDestroy();
            if (_fundamentals != null)
                _fundamentals.ThemeChanged -= TrackTheme;
            if(_currentStyle != null)
                _currentStyle.StyleUpdated -= TrackStyle;
        }

        protected sealed override void OnRevalidate()
        {
            base.OnRevalidate();
            if (UpdateStyle()) ApplyStyle();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (_styleUpdated) ApplyStyle();
        }

        private void ApplyStyle()
        {
            OnApplyStyle();
            _styleUpdated = false;
        }

        private void RewireFundamentals([CanBeNull] IFundamentals fundamentals)
        {
            if (_fundamentals != null)
                _fundamentals.ThemeChanged -= TrackTheme;
            _fundamentals = fundamentals;
            if (_fundamentals != null)
                _fundamentals.ThemeChanged += TrackTheme;
        }
        
        private void RewireStyle([CanBeNull] IStyle style)
        {
            if (_currentStyle != null)
                _currentStyle.StyleUpdated -= TrackStyle;
            _currentStyle = style;
            if (_currentStyle != null)
                _currentStyle.StyleUpdated += TrackStyle;
        }

        private void TrackStyle()
        {
            _styleUpdated = true;
        }

        private void TrackTheme()
        {
            Invalidate();
        }

        private bool UpdateStyle()
        {
            var style = GetCurrentStyle();
            var fundamentals = style?.Fundamentals;
            if (fundamentals != _fundamentals)
                RewireFundamentals(fundamentals);
            if (style != _currentStyle)
                RewireStyle(style);
            // A null style clears both subscriptions and makes OnRevalidate skip applying.
            return style != null;
        }
    }
}
