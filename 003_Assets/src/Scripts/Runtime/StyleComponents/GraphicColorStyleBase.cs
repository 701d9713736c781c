/*
 * Base for components that colour a UI Graphic. OnRewire caches the Graphic and OnApplyStyle
 * writes GetColor into it, so subclasses only supply where the colour comes from. OnRewire has to
 * run before OnApplyStyle.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.ALRAREL.StyleComponents
{
    [RequireComponent(typeof(Graphic))]
    public abstract class GraphicColorStyleBase : StyleBase
    {
        private Graphic _graphic;
        
        protected abstract Color GetColor();

        [ShowInInspector]
        private Color Color
        {
            // Inspector preview only. It shows magenta when no style is assigned, so GetColor is
            // never called on missing settings.
            get { return GetCurrentStyle() == null ? Color.magenta : GetColor(); }
        }

        protected override void OnRewire()
        {
            _graphic = GetComponent<Graphic>();
        }

        protected override void OnApplyStyle()
        {
            _graphic.color = GetColor();
        }
    }
}
