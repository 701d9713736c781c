using System;
using Zallabex.TrainingApp.UI.Components;
using ALRAREL;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Each instance is one toggle for one PDF file. It reports its instance ID, its on/off state
    /// and its file path through onPdfFileTogglePress.
    /// </summary>
    public class PDFToggleButtonItemView: MonoBehaviour
    {
        #region Fields
        /// <summary>
        /// Toggle used for choosing the the pdf.
        /// </summary>
        [SerializeField, Required]
        private Toggle _showHidePDFRenderer;
        
        /// <summary>
        /// Fancy button to enable visual effect.
        /// </summary>
        [SerializeField, Required]
        private ALRAREL_ToolButton _alrarelToolButton;
        
        /// <summary>
        /// The pdf file path.
        /// </summary>
        private string _pdfFilePath;
        #endregion
        /// <summary>
        /// sets the btn name and file path.
        /// </summary>
        /// <param name="buttonName">name of the button.</param>
        /// <param name="filePath">file path.</param>
        public void SetButtonNameAndFilePath(string buttonName, string filePath)
        {
            _pdfFilePath = filePath;
            _alrarelToolButton.SetText(buttonName);
        }
        /// <summary>
        /// Handles the toggling of the website pdf loading.
        /// </summary>
        /// <param name="status"> current value of toggle.</param>
        public void HandleToggleValueChanged(bool status)
        {
            // GetInstanceID must match GetButtonId, because SiteplannerPDFView compares it against
            // the active ID. The event starts with an empty handler, so it is never null here.
            onPdfFileTogglePress?.Invoke(GetInstanceID(), status, _pdfFilePath);
        }

        /// <summary>
        /// gets the button id 
        /// </summary>
        public int GetButtonId => GetInstanceID();

        /// <summary>
        /// Assigns the tool bar group of the top panel.
        /// </summary>
        /// <param name="toggleGroup">The toggle that needs to be set.</param>
        public void SetToggleGroup(ToggleGroup toggleGroup)
        {
            // The tool button and the toggle are put in the same group, so turning one PDF on
            // turns the other toggles in that group off.
            _alrarelToolButton.SetToggleGroup(toggleGroup);
            _showHidePDFRenderer.group = toggleGroup;
        }
        /// <summary>
        /// sets the toggle value.
        /// </summary>
        /// <param name="value">sets the initial value of toggle.</param>
        public void SetToggleValue(bool value)=> _showHidePDFRenderer.isOn =value;

        /// <summary>
        ///returns the wether to load the pdf based on presenter.
        /// </summary>
        public event Action<int,bool, string> onPdfFileTogglePress = (instanceId, status, filePath) => { };
    }
}
