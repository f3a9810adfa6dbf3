// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.LabelUtils, the user-visible names of host values.
namespace Autodesk.Revit.DB
{
    public static class LabelUtils
    {
        /// <summary>
        /// The category's name: the enum name without its "OST_" prefix.
        /// </summary>
        public static string GetLabelFor(BuiltInCategory builtInCategory)
        {
            var name = builtInCategory.ToString();
            return name.StartsWith("OST_") ? name.Substring(4) : name;
        }

        /// <summary>
        /// The group's name: the last part of its type id, without a version suffix.
        /// </summary>
        public static string GetLabelForGroup(ForgeTypeId groupTypeId)
        {
            var typeId = groupTypeId?.TypeId ?? string.Empty;
            var name = typeId.Substring(typeId.LastIndexOf('.') + 1);
            var versionStart = name.IndexOf('-');
            return versionStart >= 0 ? name.Substring(0, versionStart) : name;
        }
    }
}
