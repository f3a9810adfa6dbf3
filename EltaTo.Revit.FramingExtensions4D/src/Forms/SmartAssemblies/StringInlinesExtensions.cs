using System.Collections.Generic;
using System.Windows.Documents;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;

/// <summary>
/// Text with bold parts marked by &lt;b&gt; and &lt;/b&gt; turned into the runs of a text block.
/// </summary>
public static class StringInlinesExtensions
{
    private const string BoldStart = "<b>";
    private const string BoldEnd = "</b>";

    /// <summary>
    /// Plain runs for the text outside the tags, bold runs for the text between them; an opening
    /// tag without its closing one makes the rest bold.
    /// </summary>
    public static List<Inline> GetInlinesList(this string text)
    {
        var inlines = new List<Inline>();
        var position = 0;
        while (!string.IsNullOrEmpty(text) && position < text.Length)
        {
            var start = text.IndexOf(BoldStart, position, System.StringComparison.Ordinal);
            if (start < 0)
            {
                inlines.Add(new Run(text.Substring(position)));
                break;
            }

            if (start > position)
            {
                inlines.Add(new Run(text.Substring(position, start - position)));
            }

            var boldFrom = start + BoldStart.Length;
            var end = text.IndexOf(BoldEnd, boldFrom, System.StringComparison.Ordinal);
            var boldText = end < 0 ? text.Substring(boldFrom) : text.Substring(boldFrom, end - boldFrom);
            if (boldText.Length > 0)
            {
                inlines.Add(new Bold(new Run(boldText)));
            }

            position = end < 0 ? text.Length : end + BoldEnd.Length;
        }

        return inlines;
    }
}
