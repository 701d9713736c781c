using System;
using System.Collections.Generic;
using Zallabex.ALRAREL.StyleComponents;
using Zallabex.TrainingApp.UI.Components;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Main view class for the pdf toggle buttons.
    /// </summary>
    public class SiteplannerPDFView:MonoBehaviour
    {

        #region Fields

        /// <summary>
        /// The pdf viewer view.
        /// </summary>
        [SerializeField, Required, Tooltip("Paroxe PDF viewer plugin")]
        private GameObject _ParoxePDFViewer;

        /// <summary>
        /// The parent box of the toggle buttons.
        /// </summary>
        [SerializeField, ChildGameObjectsOnly, Required, Tooltip("content box for Pdf toggle buttons")]
        private Transform _ContentBox;

        /// <summary>
        /// The button used to close the pdf panel, also handles toggle button press behaviour.
        /// </summary>
        [SerializeField, Required, Tooltip("Close button for Pdf viewer")]
        private Button _pdfCloseButton;
        #endregion

        #region Events
        /// <summary>
        /// The event to load the buttons.
        /// </summary>
        public Action LoadPdfToggleButtons;

        #endregion

        #region Internal fields

        /// <summary>
        /// Presenter which gets the info on pdf files from local drive.
        /// </summary>
        private PDFToggleButtonItemPresenter _pdfToggleButtonItemPresenter;

        /// <summary>
        /// Container of all the pdf toggle togglebutton views
        /// </summary>
        private List<PDFToggleButtonItemView> _pdfToggleButtonItemViewList;

        /// <summary>
        /// The toggle group component of the content box.
        /// </summary>
        private ToggleGroup _pdfToggleButtonGroup;

        /// <summary>
        /// instance id of the active button.
        /// </summary>
        private int _activeToggleId;
        /// <summary>
        /// Portrait screen detection
        /// </summary>
        private SitePlannerScreenOrientation _sitePlannerScreenOrientation;
        /// <summary>
        /// Right panel view management
        /// </summary>
        private SitePlannerRightPanelView _sitePlannerRightPanelView;


        //This field is used for notification button in eg app.
        [SerializeField] private PDFTabButtonStyle _PDFTabButton=null;
        #endregion

        #region Monobehaviour CycleComponents

        /// <summary>
        /// Method to inject dependencies as per Zenject dependency injection.
        /// </summary>
        [Inject]
        public void Setup([JetBrains.Annotations.NotNull] PDFToggleButtonItemPresenter pdfToggleButtonItemPresenter, [JetBrains.Annotations.NotNull] SitePlannerScreenOrientation sitePlannerScreenOrientation, [JetBrains.Annotations.NotNull] SitePlannerRightPanelView sitePlannerRightPanelView)
        {
            _pdfToggleButtonItemPresenter = pdfToggleButtonItemPresenter??throw new ArgumentNullException(nameof(pdfToggleButtonItemPresenter));
            _sitePlannerScreenOrientation = sitePlannerScreenOrientation ?? throw new ArgumentNullException(nameof(sitePlannerScreenOrientation));
            _sitePlannerRightPanelView = sitePlannerRightPanelView ?? throw new ArgumentNullException(nameof(sitePlannerRightPanelView));
        }

        /// <summary>
        /// The ToggleGroup is read in Awake, before Start loads the buttons that SetToggleGroup
        /// assigns it to.
        /// </summary>
        void Awake()=>_pdfToggleButtonGroup = _ContentBox.GetComponent<ToggleGroup>();
        
        private void Start() {
            /*initiate the container list.*/
            _activeToggleId = int.MinValue;
            // The list must exist before LoadPdfToggleButtons runs, because its handlers call
            // InstantiateLanguageButton, which adds to the list.
            _pdfToggleButtonItemViewList = new List<PDFToggleButtonItemView>();
            LoadPdfToggleButtons?.Invoke();
            _pdfCloseButton.onClick.AddListener(HandlePDFCloseButtonPress);
        }

        #endregion


        #region Main business methods for toggle button.

        /// <summary>
        /// Show the paroxo loaded pdf panel.
        /// </summary>
        public void ShowPdfPanel() => _ParoxePDFViewer.SetActive(true);
        /// <summary>
        /// Hides the pdf panel.
        /// </summary>
        public void HidePdfPanel() => _ParoxePDFViewer.SetActive(false);
        /// <summary>
        /// If no pdf files are found, cleans all the toggles or buttons from the sitepanel
        /// </summary>
        public void SetToPDFNotFound() => _ContentBox.gameObject.SetActive(false);

        /// <summary>
        /// Handle disabling PDF tab
        /// </summary>
        public void DisablePDFTab()
        {
            // _PDFTabButton defaults to null, so calling this without an assigned button throws.
            _PDFTabButton.HandlePDFButtonDisable();
        }


        /// <summary>
        /// instantiates a prefab toggle button with pdf name of the file and its path.
        /// </summary>
        /// <param name="languageButton">The prefab to be instantiated.</param>
        /// <param name="pdfFilePath">The path on local system.</param>
        public void InstantiateLanguageButton(GameObject languageButton, string pdfFilePath)
        {
            // An empty path adds no button. The content box is shown only once a button is
            // actually created.
            if (pdfFilePath.Equals(string.Empty)) return;
            _ContentBox.gameObject.SetActive(true);
            var instance = Instantiate(languageButton, _ContentBox, false).gameObject.GetComponent<PDFToggleButtonItemView>();
            // The label is the file name without its extension, with both slash kinds handled; for
            // example, "C:\docs\Manual_EN.pdf" gives "Manual_EN". A name with no '.' makes
            // Substring throw.
            var langName = pdfFilePath.Substring(pdfFilePath.Replace('\\', '/').LastIndexOf('/')+1);
            langName = langName.Substring(0, langName.LastIndexOf('.'));
            instance.SetButtonNameAndFilePath(langName, pdfFilePath);
            instance.onPdfFileTogglePress += HandleOnPdfFileTogglePress;
            instance.SetToggleGroup(_pdfToggleButtonGroup);
            _pdfToggleButtonItemViewList.Add(instance);
        }


        /// <summary>
        /// Event handler for a pdf toggle button press.
        /// </summary>
        private void HandleOnPdfFileTogglePress(int buttonId,bool isPdfToggleButtonOn, string filePath)
        {
            /*
             * If the pressed toggle button is already on
             * Hide the pdf file.
             * reset the active instance handler variable.
             *
             * else if the toggle button is on
             * Show the pdf file. if the toggle button is not the same as active button
             * close the currently active toggle button and loads the pdf to the viewer.
             * if the toggle button is the same as active button just switch the pdf file. 
             */
            if (buttonId == _activeToggleId && !isPdfToggleButtonOn)
            {
                // Only the active button turning off hides the PDF. Off events from other buttons,
                // such as those turned off by the group, are ignored.
                _pdfToggleButtonItemPresenter.HidePDF();
                _activeToggleId = -1;
                _sitePlannerRightPanelView.RestoreRightPanelState();
            }
            else if(isPdfToggleButtonOn)
            { 
                _pdfToggleButtonItemPresenter.ShowPDF(filePath);
                _activeToggleId = buttonId;
                // In portrait, the right panel is collapsed to make room for the viewer. It is
                // restored when the PDF is hidden.
                if (_sitePlannerScreenOrientation.IsScreenPortrait())
                {
                    _sitePlannerRightPanelView.ForceCollapseRightPanel();
                }
            }
        }

        /// <summary>
        /// disables the toggle button when pressec on the close button.
        /// </summary>
        private void HandlePDFCloseButtonPress(){
            // The close button does not hide the PDF itself; it only turns the active toggle off.
            foreach (var it in _pdfToggleButtonItemViewList)
            {
                if (it.GetButtonId == _activeToggleId)
                {
                    it.SetToggleValue(false);
                }
            }
        }
        #endregion
        /// <summary>
        /// removes the listener.
        /// </summary>
        private void OnDestory()
        {
            foreach (var it in _pdfToggleButtonItemViewList)
            {
                it.onPdfFileTogglePress -= HandleOnPdfFileTogglePress;
            }
            _pdfCloseButton.onClick.RemoveListener(HandlePDFCloseButtonPress);
        }
    }
}
