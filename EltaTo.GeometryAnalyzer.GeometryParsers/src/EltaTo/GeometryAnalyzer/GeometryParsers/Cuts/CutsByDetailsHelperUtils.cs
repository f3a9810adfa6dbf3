using Autodesk.Revit.DB;

namespace EltaTo.GeometryAnalyzer.GeometryParsers.Cuts
{
    /// <summary>
    /// Reads what a detail element tells the CNC export: every detail family carries a text
    /// parameter "CNC Command &lt;FORMAT&gt;" naming the operation it makes for that export format
    /// (e.g. "CNC Command BVX" = "block house half lap").
    /// </summary>
    public static class CutsByDetailsHelperUtils
    {
        public const string CommandParameterPrefix = "CNC Command ";

        /// <summary>
        /// The command name of the detail for the format cncKey, read from the instance and, when
        /// the instance has none or typeOnly is set, from its type. Empty when there is none.
        /// </summary>
        public static string GetDetailCommandName(this Element e, bool typeOnly, string cncKey)
        {
            string parameterName = CommandParameterPrefix + cncKey.ToUpper();

            if (!typeOnly)
            {
                var value = e.LookupParameter(parameterName)?.AsString();
                if (!string.IsNullOrEmpty(value))
                    return value;
            }

            var type = e.Document?.GetElement(e.GetTypeId());
            return type?.LookupParameter(parameterName)?.AsString() ?? string.Empty;
        }

        /// <summary>
        /// True when the element's BVX command name, case-insensitive, is command. A null element
        /// or any failure of the lookup gives false.
        /// </summary>
        public static bool IsDetailCommand(Element e, string command)
        {
            try
            {
                if (e != null)
                    return GetDetailCommandName(e, false, "bvx").ToLower() == command;
            }
            catch { }
            return false;
        }
    }
}
