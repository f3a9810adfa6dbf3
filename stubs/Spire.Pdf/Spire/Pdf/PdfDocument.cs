// Stand-in for the package Spire.PDF (not served here): a document loaded from XPS and saved as PDF.
// The converter is not rebuilt: loading and saving are plain members that do nothing.
using System;

namespace Spire.Pdf
{
    public class PdfDocument : IDisposable
    {
        public void LoadFromXPS(string fileName)
        {
        }

        public void SaveToFile(string fileName, FileFormat fileFormat)
        {
        }

        public void Dispose()
        {
        }
    }
}
