// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LabelUtils, the user-visible names of categories, parameters and groups.
using System.Globalization;
using System.Text;

namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        /// <summary>
        /// The label is built from the enum name here, so OST_GenericModel gives "Generic Model";
        /// Revit returns its own localized label, which need not match.
        /// </summary>
        public static string GetLabelFor(BuiltInCategory category)
        {
            string name = category.ToString();
            return name.StartsWith("OST_") ? SplitWords(name.Substring(4)) : name;
        }

        public static string GetLabelFor(BuiltInParameter parameter)
        {
            string label = BuiltInParameters.LabelOf(parameter);
            if (label != null)
                return label;
            string name = parameter.ToString();
            if (name.StartsWith("-"))
                return name;
            return CultureInfo.InvariantCulture.TextInfo.ToTitleCase(name.Replace('_', ' ').ToLowerInvariant());
        }

        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            string id = groupTypeId?.TypeId ?? string.Empty;
            int colon = id.IndexOf(':');
            int dash = id.LastIndexOf('-');
            string name = colon >= 0 && dash > colon ? id.Substring(colon + 1, dash - colon - 1) : id;
            return name.Length == 0 ? "Other" : SplitWords(char.ToUpperInvariant(name[0]) + name.Substring(1));
        }

        private static string SplitWords(string name)
        {
            var text = new StringBuilder();
            for (int i = 0; i < name.Length; i++)
            {
                if (i > 0 && char.IsUpper(name[i]) && !char.IsUpper(name[i - 1]))
                    text.Append(' ');
                text.Append(name[i]);
            }

            return text.ToString();
        }
    }
}
