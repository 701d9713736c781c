using System;
using JetBrains.Annotations;
using ParoxePDFViewer = Paroxe.PdfRenderer.PDFViewer;

namespace Zallabex.TrainingApp.UI.SitePlanner
{
    /// <summary>
    /// Presenter component to handle toggling of the pdf load functionality.
    /// </summary>
    public sealed class PDFToggleButtonItemPresenter
    {
        #region Fields

        /// <summary>
        /// The viewer panel in to which pdf shoud be loaded.
        /// </summary>
        [NotNull]
        private readonly ParoxePDFViewer _pdfViewer;

        /// <summary>
        /// The view class to hide the other buttons on enabling pdf.
        /// </summary>
        [NotNull]
        private readonly SiteplannerPDFView _siteplannerPdfView;

        /// <summary>
        /// The path of pdf to be loaded into the view.
        /// </summary>
        public string CurrentPDFPath { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// instantiates an instance of <see cref="PDFToggleButtonItemPresenter"/>
        /// </summary>
        public PDFToggleButtonItemPresenter([JetBrains.Annotations.NotNull] ParoxePDFViewer pdfViewer, [JetBrains.Annotations.NotNull] SiteplannerPDFView siteplannerPdfView)
        {
            // Both dependencies are required. Null fails at construction, so ShowPDF and HidePDF
            // need no checks.
            _pdfViewer = pdfViewer ?? throw new ArgumentNullException(nameof(pdfViewer));
            _siteplannerPdfView = siteplannerPdfView ?? throw new ArgumentNullException(nameof(siteplannerPdfView));
        }

        #endregion
        #region Methods
        /// <summary>
        /// Load the pdf file with a file path.
        /// </summary>
        /// <param name="filePath">The pdf file path on local system</param>
        public void ShowPDF(string filePath)
        {
            // The path is recorded before loading. It is not cleared by HidePDF, so it keeps the
            // last path shown.
            CurrentPDFPath = filePath;
            // The viewer panel is activated before the document is loaded into it.
            _siteplannerPdfView.ShowPdfPanel();
            _pdfViewer.LoadDocumentFromFile(filePath, 0);
        }
        /// <summary>
        /// Unloads any pdfs loaded into the viewer
        /// </summary>
        public void HidePDF()
        {
            // The panel is hidden first, then the document is unloaded from the viewer.
            _siteplannerPdfView.HidePdfPanel();
            _pdfViewer.UnloadDocument();
        }
        #endregion
    }
}
