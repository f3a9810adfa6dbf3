using System.Text.RegularExpressions;

namespace EltaTo.Revit.Extentions.Forms
{
    /// <summary>
    /// The browser of family types by category: the parts of a type's name around its size, so
    /// that a type of another size can be named after it.
    /// </summary>
    public static class CategoryBrowserController
    {
        /// <summary>
        /// A size as type names write it: width by height, such as "38x140" or "1.5 x 3.5".
        /// </summary>
        private static readonly Regex SizePattern = new Regex(@"\d+(?:[.,]\d+)?\s*[xX]\s*\d+(?:[.,]\d+)?");

        /// <summary>
        /// The text of the name before and after its first size: "LMBR 38x140 C24" gives "LMBR "
        /// and " C24". A name without a size is all before it.
        /// </summary>
        public static void GetPreAndPost(string typeName, out string pre, out string post)
        {
            string name = typeName ?? string.Empty;
            Match match = SizePattern.Match(name);
            if (match.Success)
            {
                pre = name.Substring(0, match.Index);
                post = name.Substring(match.Index + match.Length);
            }
            else
            {
                pre = name;
                post = string.Empty;
            }
        }
    }
}
