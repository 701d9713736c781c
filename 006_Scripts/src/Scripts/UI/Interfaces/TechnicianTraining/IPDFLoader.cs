/*
 * Loads PDF files from a path using a filter string and returns a list of strings.
 */
using System.Collections.Generic;

using JetBrains.Annotations;

namespace Zallabex.TrainingApp.UI.SitePlanner.PDFViewer
{
    public interface IPDFLoader
    {
        #region Public Methods

        List<string> LoadPDFFilesFromPath(string path, string pdfFilter);

        #endregion
    }
}
