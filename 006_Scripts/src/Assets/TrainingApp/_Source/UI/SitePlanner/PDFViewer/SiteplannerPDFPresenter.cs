/*
 * Lists PDF files found next to the current site and asks the view to turn them into toggle
 * buttons. The file list is read once in the constructor, and an empty or null result disables the
 * PDF tab. Each time the view raises LoadPdfToggleButtons, one button per stored path is
 * instantiated from the prefab. ShowPDFPanel forwards to the view's show or hide call, and Dispose
 * only unhooks the view event.
 */
#nullable enable
using System;
using System.Collections.Generic;

using JetBrains.Annotations;

using UnityEngine;

namespace Zallabex.TrainingApp.UI.SitePlanner.PDFViewer
{
    public class SiteplannerPDFPresenter : IDisposable
    {

        [NotNull] private readonly GameObject _pdfToggleButtonItemViewPrefab;
        [NotNull] private readonly SiteplannerPDFView _view;
        [NotNull] private readonly PDFLoader _pdfLoader;

        /// <summary>
        /// Filled during construction by LoadPdfFiles and not refreshed afterwards.
        /// </summary>
        [NotNull] private List<string> _pdfFilesPath;

        public SiteplannerPDFPresenter(
            [NotNull] GameObject pdfToggleButtonItemViewPrefab,
            [NotNull] SiteplannerPDFView view,
            [NotNull] PDFLoader pdfLoader)
        {
            _pdfToggleButtonItemViewPrefab =
                pdfToggleButtonItemViewPrefab ?? throw new ArgumentNullException(nameof(pdfToggleButtonItemViewPrefab));
            _view = view ?? throw new ArgumentNullException(nameof(view));
            _pdfLoader = pdfLoader ?? throw new ArgumentNullException(nameof(pdfLoader));

            // Loading comes before subscribing, so the list exists before the first button
            // request.
            LoadPdfFiles();

            _view.LoadPdfToggleButtons += ShowPdfFilesInPdfTabArea;
        }

        public void Dispose()
        {
            _view.LoadPdfToggleButtons -= ShowPdfFilesInPdfTabArea;
        }

        private void ShowPdfFilesInPdfTabArea()
        {
            // Earlier buttons are not removed here: two events with three files make six
            // InstantiateLanguageButton calls.
            InstantiatePDFLanguageButtons(_pdfFilesPath);
        }

        private void LoadPdfFiles()
        {
            _pdfFilesPath = _pdfLoader.LoadPDFFilesFromPath(_pdfLoader.SiteDirectoryPath, ".pdf");

            // if no files are found in directory, disable the Pdf tab.
            if (_pdfFilesPath == null || _pdfFilesPath.Count == 0)
            {
                _view.DisablePDFTab();
            }
        }

        private void InstantiatePDFLanguageButtons(List<string> pdfPathList)
        {
            foreach (string path in pdfPathList)
            {
                _view.InstantiateLanguageButton(_pdfToggleButtonItemViewPrefab, path);
            }
        }

        public void ShowPDFPanel(bool showPdfPanel)
        {
            if (showPdfPanel)
            {
                _view.ShowPdfPanel();
            }
            else
            {
                _view.HidePdfPanel();
            }
        }
    }
}
