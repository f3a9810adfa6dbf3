// Stand-in for the host API (RevitAPI): how the host stores its built-in parameters (storage type and spec by name).
namespace Autodesk.Revit.DB
{
    internal static class BuiltInParameters
    {
        internal static StorageType StorageTypeOf(BuiltInParameter parameter)
        {
            string name = parameter.ToString();
            if (name == "ID_PARAM" || name == "ELEM_CATEGORY_PARAM" || name == "ELEM_CATEGORY_PARAM_MT" || name.EndsWith("_ID_PARAM") || name == "ELEM_TYPE_PARAM" || name == "ELEM_FAMILY_PARAM"
                || name == "ELEM_FAMILY_AND_TYPE_PARAM" || name.EndsWith("LEVEL_PARAM") || name == "ELEM_PARTITION_PARAM"
                || name.Contains("_TYPE_PARAM") || name.EndsWith("KEY_REF_PARAM") || name.EndsWith("_PHASE") || name.EndsWith("TEMPLATE_ID"))
                return StorageType.ElementId;
            if (name.Contains("NAME") || name.Contains("MARK") || name.Contains("COMMENTS") || name.Contains("DESCRIPTION")
                || name.Contains("NUMBER") || name.Contains("MANUFACTURER") || name.Contains("MODEL") && !name.Contains("CLIP")
                || name.Contains("CODE") || name.Contains("DEPARTMENT") || name.EndsWith("_TEXT") || name.Contains("URL"))
                return StorageType.String;
            if (name.Contains("ACTIVE") || name.Contains("VISIBLE") || name.Contains("SHARED") || name.Contains("ALLOW")
                || name.Contains("IS_") || name.Contains("SIGNIFICANT") || name.Contains("DETAIL_LEVEL") || name.Contains("SCALE")
                || name.Contains("DISCIPLINE") || name.Contains("USAGE") || name.Contains("MATERIAL_TYPE") || name.StartsWith("FAMILY_CONTENT"))
                return StorageType.Integer;
            return StorageType.Double;
        }

        internal static ForgeTypeId SpecOf(BuiltInParameter parameter)
        {
            string name = parameter.ToString();
            switch (StorageTypeOf(parameter))
            {
                case StorageType.String:
                    return SpecTypeId.String.Text;
                case StorageType.Integer:
                    return name.Contains("ACTIVE") || name.Contains("VISIBLE") || name.Contains("SHARED") || name.Contains("ALLOW") || name.Contains("SIGNIFICANT")
                        ? SpecTypeId.Boolean.YesNo : SpecTypeId.Int.Integer;
                case StorageType.Double:
                    if (name.Contains("ANGLE") || name.Contains("ROTATION") || name.Contains("SLOPE"))
                        return SpecTypeId.Angle;
                    if (name.Contains("VOLUME"))
                        return SpecTypeId.Volume;
                    if (name.Contains("AREA"))
                        return SpecTypeId.Area;
                    if (name.Contains("COST"))
                        return SpecTypeId.Currency;
                    return SpecTypeId.Length;
                default:
                    return new ForgeTypeId();
            }
        }
    }
}
