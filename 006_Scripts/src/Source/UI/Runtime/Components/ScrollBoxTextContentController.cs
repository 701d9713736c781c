/*
 * Fills a scrollable box with a hotspot's localized title and description. For navigation hotspots
 * it also shows a button that raises Navigate with the hotspot's target key. LoadInformation picks
 * its path from the hotspot's runtime type: navigation hotspots reserve _buttonSpace on the
 * content group's right edge for the button, and info hotspots hide the button. Wire, called from
 * Awake or from the first load, fetches the box and hooks up the button click.
 */
using System;
using Zallabex.Common.Localization;
using Zallabex.TrainingApp.Domain.Equipment;
using JetBrains.Annotations;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.Components
{
    /// <summary>
    /// Controller for a <see cref="ScrollableBox"/> containing introduction content.
    /// </summary>
    [RequireComponent(typeof(ScrollableBox))]
    public sealed class ScrollBoxTextContentController : MonoBehaviour
    {
        /// <summary>
        /// Width reserved to the right of the content for the screen button, added to the fixed
        /// margin of 16.
        /// </summary>
        [FormerlySerializedAs("buttonSpace")]
        [SerializeField]
        private int _buttonSpace = 300;

        /// <summary>
        /// Target key of the loaded navigation hotspot; it is null after any other load and is
        /// passed as it stands to Navigate on click.
        /// </summary>
        [CanBeNull]
        private string _currentTargetScreen;

        [CanBeNull]
        private ScrollableBox _scrollableBox;

        [Required]
        [SerializeField]
        [Tooltip("Group transform for the content.")]
        private RectTransform _contentGroup;

        [FormerlySerializedAs("screenButton")]
        [Required]
        [SerializeField]
        [Tooltip("Screen button.")]
        private Button _screenButton;

        [Required]
        [SerializeField]
        [Tooltip("Label for the title text.")]
        private ImmediateLocalizedTextBase _title;

        [Required]
        [SerializeField]
        [Tooltip("Label for the description text.")]
        private ImmediateLocalizedTextBase _description;

        /// <summary>
        /// Event occurring when a forward navigation button is clicked. Navigation target screen is provided as parameter.
        /// </summary>
        public event Action<string> Navigate;

        /// <summary>
        /// Loads the content for <paramref name="hotspot"/>.
        /// </summary>
        public void LoadInformation([NotNull] SystemIntroductionHotspotBase hotspot)
        {
            if (_scrollableBox == null)
            {
                Wire();
            }

            // Clearing this first keeps a stale target from surviving a load of an info hotspot,
            // or of any other hotspot type, which loads nothing.
            _currentTargetScreen = null;

            if (hotspot is SystemIntroductionNavigationHotspot forwardNavigationHotspot)
            {
                LoadForwardNavigation(forwardNavigationHotspot);
            }
            else if (hotspot is SystemIntroductionInfoHotspot infoHotspot)
            {
                // The private info overload is chosen here because the argument's static type is
                // SystemIntroductionInfoHotspot.
                LoadInformation(infoHotspot);
            }
        }

        private void Awake()
        {
            if (_scrollableBox == null)
            {
                Wire();
            }
        }

        private void LoadForwardNavigation([NotNull] SystemIntroductionNavigationHotspot hotspot)
        {
            _screenButton.gameObject.SetActive(true);
            // The right offset becomes -(16 + _buttonSpace), for example -316 with the default of
            // 300, so the text stops short of the button.
            _contentGroup.offsetMax =
                new Vector2(-16 - _buttonSpace, _contentGroup.offsetMax.y);

            LoadHotspotContent(hotspot);
            _currentTargetScreen = hotspot.TargetKey;
            _scrollableBox.ResetBoxHeight();
        }

        private void LoadHotspotContent([NotNull] SystemIntroductionInfoHotspotBase hotspot)
        {
            _title.ResetTranslations(hotspot.Title);
            _description.ResetTranslations(hotspot.Description);
            _scrollableBox.ResetBoxHeight();
        }

        private void LoadInformation([NotNull] SystemIntroductionInfoHotspot hotspot)
        {
            _screenButton.gameObject.SetActive(false);
            // Only the margin of 16 remains, which gives the text the width the button used.
            _contentGroup.offsetMax = new Vector2(-16, _contentGroup.offsetMax.y);

            LoadHotspotContent(hotspot);
        }

        private void TrackButtonClicks()
        {
            Navigate?.Invoke(_currentTargetScreen);
        }

        private void Wire()
        {
            _scrollableBox = GetComponent<ScrollableBox>();
            // Wire runs only while _scrollableBox is null, so the click listener is added once per
            // wiring that finds the box.
            _screenButton.onClick.AddListener(TrackButtonClicks);
        }
    }
}
