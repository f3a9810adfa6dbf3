// Stand-in for the package Spire.PDF (not served here): the formats a document is saved in.
namespace Spire.Pdf
{
    public enum FileFormat
    {
        PDF,
    }
}
