// Stand-in for WPF's System.Windows.Documents.Paragraph (see the project file).
namespace System.Windows.Documents
{
    public class Paragraph
    {
    }
}
