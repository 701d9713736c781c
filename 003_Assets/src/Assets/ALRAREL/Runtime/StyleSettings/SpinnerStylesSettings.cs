/*
 * Groups what a spinner uses: three palette colours, a large and a small sprite, and a turn
 * duration. The colours are resolved through Colors on every read, and the sprite is picked by
 * SpinnerSize.
 */
using System;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Spinners")]
    internal sealed class SpinnerStylesSettings : StyleSettingsBase
    {
        [SerializeField]
        private UIColorAndOpacity _barBackground = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _activeBar = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _backgroundContentOverlay = new UIColorAndOpacity();

        [SerializeField, Required]
        private Sprite _largeSprite;

        [SerializeField, Required]
        private Sprite _smallSprite;

        /// <summary>
        /// Default of 1.5, exposed unchanged through TurnDuration.
        /// </summary>
        [SerializeField]
        private float _turnDuration = 1.5f;

        /// <summary>
        /// Large and Small map to their sprites, and any other SpinnerSize throws
        /// ArgumentOutOfRangeException. The NotNull promise relies on both Required sprites being
        /// set in the asset.
        /// </summary>
        [NotNull]
        internal Sprite GetSprite(SpinnerSize size)
        {
            switch (size)
            {
                case SpinnerSize.Large:
                    return _largeSprite;
                case SpinnerSize.Small:
                    return _smallSprite;
                default:
                    throw new ArgumentOutOfRangeException(nameof(size), size, null);
            }
        }

        internal Color ActiveBar
        {
            get { return _activeBar.GetColor(Colors); }
        }

        internal Color BackgroundColorOverlay
        {
            get { return _backgroundContentOverlay.GetColor(Colors); }
        }

        internal Color BarBackground
        {
            get { return _barBackground.GetColor(Colors); }
        }

        internal float TurnDuration
        {
            get { return _turnDuration; }
        }
    }
}
