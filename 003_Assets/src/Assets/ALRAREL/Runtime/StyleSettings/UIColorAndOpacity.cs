/*
 * A serialized UI colour choice plus an opacity, resolved against a colour source.
 */
using System;
using JetBrains.Annotations;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [Serializable]
    internal sealed class UIColorAndOpacity
    {
        [SerializeField]
        private UIColor _color;

        [SerializeField]
        private Opacity _opacity;

        internal Color GetColor([NotNull] IColors colors)
        {
            var value = colors.GetUIColor(_color);
            // The opacity's alpha replaces the colour's own alpha.
            value.a = colors.GetAlpha(_opacity);
            return value;
        }
    }
}
