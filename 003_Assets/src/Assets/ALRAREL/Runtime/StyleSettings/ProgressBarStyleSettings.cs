/*
 * Defines the bar background, active bar, frozen bar and background content overlay colours for a
 * progress bar. Each property resolves its UIColorAndOpacity against the Colors palette from
 * Fundamentals every time it is read.
 */
using UnityEngine;

namespace Zallabex.ALRAREL.StyleSettings
{
    [CreateAssetMenu(menuName = "Siemens Zallabex/UI/Style Settings/Progress Bar")]
    internal sealed class ProgressBarStyleSettings : StyleSettingsBase
    {
        /// <summary>
        /// All four entries start as new instances, so their properties can be read on a freshly
        /// created asset.
        /// </summary>
        [SerializeField]
        private UIColorAndOpacity _barBackground = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _activeBar = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _frozenBar = new UIColorAndOpacity();

        [SerializeField]
        private UIColorAndOpacity _backgroundContentOverlay = new UIColorAndOpacity();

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

        internal Color FrozenBar
        {
            get { return _frozenBar.GetColor(Colors); }
        }
    }
}
