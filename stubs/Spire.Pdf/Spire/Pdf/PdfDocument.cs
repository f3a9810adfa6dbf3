// Stand-in for the package Spire.PDF (not served here): a document loaded from XPS and saved as PDF.
// The converter is not rebuilt: the saved PDF is one blank page.
using System;
using System.IO;
using System.Text;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        private const string BlankPdf =
            "%PDF-1.4\n" +
            "1 0 obj << /Type /Catalog /Pages 2 0 R >> endobj\n" +
            "2 0 obj << /Type /Pages /Kids [3 0 R] /Count 1 >> endobj\n" +
            "3 0 obj << /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >> endobj\n" +
            "trailer << /Root 1 0 R >>\n" +
            "%%EOF\n";

        public void LoadFromXPS(string fileName)
        {
            if (!File.Exists(fileName))
            {
                throw new FileNotFoundException("XPS file not found.", fileName);
            }
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
            File.WriteAllText(fileName, BlankPdf, Encoding.ASCII);
        }

        public void Dispose()
        {
        }
    }
}
