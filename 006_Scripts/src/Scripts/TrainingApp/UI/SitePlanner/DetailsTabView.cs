using Zallabex.Common.Localization;
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Handles the updates of details tab panel.
    /// </summary>
    public class DetailsTabView : ViewBase
    {
        #region Fields
        /// <summary>
        /// Material used to display thumbnail.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("Content thumbnail.")]
        private Thumbnail _thumbnail;

        /// <summary>
        /// The text component used to display Site name.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("Site name value label component.")]
        private TextMeshProUGUI _SiteNameValue;

        /// <summary>
        /// The text component used to display Site file size.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("Site file size value label component.")]
        private TextMeshProUGUI _SiteFileSizeValue;

        /// <summary>
        /// This panel is moved down by as much as the site name label has grown, so the file size
        /// stays below the title.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("Site file size panel")]
        private RectTransform _fileSizeDetailsPanel;

        /// <summary>
        /// The default value of Site Title height
        /// </summary>
        private float _initialSiteNameValueHeight;

        #endregion

        #region Lifecycles

        /// <inheritdoc />
        protected override void OnAwake()
        {
        }

        /// <summary>
        /// This usage of this code block will modify the details tab post prompt "Playing the intro video and not able to load site". 
        /// As following this prompt the site file is not getting downloaded and
        /// it has less compatibility on windows 10 devices.
        /// </summary>
        void Start()
        {
            // The label height is recorded in Start as the baseline that
            // AdjustFileSizeTitleAndValueTopMargin measures growth against.
            _initialSiteNameValueHeight =_SiteNameValue.gameObject.GetComponent<RectTransform>().sizeDelta.y;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sets the thumbnail
        /// </summary>
        /// <param name="thumbnail">The thumbnail texture instance.</param>
        public void SetThumbnail(Texture thumbnail)
        {
            _thumbnail.ChangeSprite(thumbnail);
        }

        /// <summary>
        /// Sets the title.
        /// </summary>
        /// <param name="text">The new title.</param>
        public void SetTitle(IImmediateTranslations text)
        {
            // Each call schedules AdjustFileSizeTitleAndValueTopMargin by its string name after
            // one second, which gives the layout time to resize the label. Renaming that method
            // breaks the call without a compile error.
            _SiteNameValue.SetText(text.GetText(string.Empty));
            /* This code block will modify the details tab post prompt "Playing the intro video and not able to load site". 
            * Here Invoke attribute is used to avoid the multiple (single time) recalculation of 
            * Site file size label as original position is not compatible on windows 10 devices*/
            //Here 1f  will be called as well after 1 second.
            Invoke("AdjustFileSizeTitleAndValueTopMargin", 1f);
        }

        /// <summary>
        /// Set the site file size
        /// </summary>
        /// <param name="text">The file size</param>
        public void SetFileSize(string text)
        {
            _SiteFileSizeValue.SetText(text);
        }
        /// <summary>
        /// Sets the file size title and value top margin post a delay of 1 sec 
        /// Alignment post the calculation of dynamic changes in the preceeding SiteName value
        /// </summary>
        private void AdjustFileSizeTitleAndValueTopMargin()
        {
            // For example, a baseline height of 40 and a current height of 70 give 30, so the
            // panel moves 30 units down. A label that shrank gives a negative value and moves the
            // panel up.
            float requiredSpacing = _SiteNameValue.gameObject.GetComponent<RectTransform>().sizeDelta.y - _initialSiteNameValueHeight;
            _fileSizeDetailsPanel.anchoredPosition -= new Vector2(0, requiredSpacing);
        }

        #endregion

    }
}
