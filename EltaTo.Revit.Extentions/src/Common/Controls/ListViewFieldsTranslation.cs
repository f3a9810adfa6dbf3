using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Captions for the fields the parameter lists show.
    /// </summary>
    public static class ListViewFieldsTranslation
    {
        /// <summary>
        /// The host's caption of the parameter group given by its type id; empty when there is none.
        /// </summary>
        public static string TranslateGroupField(string group)
        {
            return string.IsNullOrEmpty(group) ? string.Empty : LabelUtils.GetLabelForGroup(new ForgeTypeId(group));
        }
    }
}
