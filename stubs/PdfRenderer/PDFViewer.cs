// Stand-in for Paroxe PDF Renderer (Paroxe.PdfRenderer, asset-store package): the viewer renders nothing but loads
// the document it is given, reading its page count plainly from the file (the `/Type /Page` objects); a file that is
// missing or not a PDF leaves the viewer without a document and logs an error.
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;

namespace Paroxe.PdfRenderer
{
    public sealed class PDFDocument
    {
        private static readonly Regex s_Page = new Regex(@"/Type\s*/Page(?![A-Za-z])", RegexOptions.Compiled);
        private readonly int m_PageCount;

        public PDFDocument(byte[] buffer)
        {
            var text = Encoding.Latin1.GetString(buffer ?? Array.Empty<byte>());
            IsValid = text.StartsWith("%PDF-", StringComparison.Ordinal);
            m_PageCount = IsValid ? s_Page.Matches(text).Count : 0;
        }

        public bool IsValid { get; }

        public int GetPageCount() => m_PageCount;
    }

    public class PDFViewer : MonoBehaviour
    {
        [SerializeField] private string m_FilePath;
        [SerializeField] private int m_CurrentPageIndex;
        [NonSerialized] private PDFDocument m_Document;

        public PDFDocument Document => m_Document;
        public bool IsLoaded => m_Document != null;
        public string FilePath => m_FilePath;
        public int CurrentPageIndex => m_CurrentPageIndex;

        public void LoadDocumentFromFile(string filePath, int pageIndex = 0)
        {
            UnloadDocument();
            m_FilePath = filePath;
            PDFDocument document = null;
            try
            {
                document = new PDFDocument(File.ReadAllBytes(filePath));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is ArgumentException)
            {
                Debug.LogError($"PDFViewer: cannot read '{filePath}': {e.Message}");
                return;
            }
            if (!document.IsValid)
            {
                Debug.LogError($"PDFViewer: '{filePath}' is not a PDF document.");
                return;
            }
            m_Document = document;
            m_CurrentPageIndex = Mathf.Clamp(pageIndex, 0, Math.Max(document.GetPageCount() - 1, 0));
        }

        public void UnloadDocument()
        {
            m_Document = null;
            m_FilePath = null;
            m_CurrentPageIndex = 0;
        }
    }
}
