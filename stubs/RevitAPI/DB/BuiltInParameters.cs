// Stand-in for the host API (RevitAPI): how the host keeps its built-in parameters (storage type, spec and English
// label of each); parameters it does not list are judged by their names.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    internal static class BuiltInParameters
    {
        private static readonly Dictionary<BuiltInParameter, (StorageType Storage, ForgeTypeId Spec, string Label)> Known =
            new Dictionary<BuiltInParameter, (StorageType, ForgeTypeId, string)>
        {
            [BuiltInParameter.ALL_MODEL_COST] = (StorageType.Double, SpecTypeId.Currency, "Cost"),
            [BuiltInParameter.ALL_MODEL_FAMILY_NAME] = (StorageType.String, SpecTypeId.String.Text, "Family Name"),
            [BuiltInParameter.ALL_MODEL_MANUFACTURER] = (StorageType.String, SpecTypeId.String.Text, "Manufacturer"),
            [BuiltInParameter.ALL_MODEL_MARK] = (StorageType.String, SpecTypeId.String.Text, "Mark"),
            [BuiltInParameter.ALL_MODEL_MODEL] = (StorageType.String, SpecTypeId.String.Text, "Model"),
            [BuiltInParameter.ALL_MODEL_TYPE_COMMENTS] = (StorageType.String, SpecTypeId.String.Text, "Type Comments"),
            [BuiltInParameter.ALL_MODEL_TYPE_MARK] = (StorageType.String, SpecTypeId.String.Text, "Type Mark"),
            [BuiltInParameter.CURVE_ELEM_LENGTH] = (StorageType.Double, SpecTypeId.Length, "Length"),
            [BuiltInParameter.DOOR_MATERIAL_FINISH] = (StorageType.String, SpecTypeId.String.Text, "Finish"),
            [BuiltInParameter.DPART_LENGTH_COMPUTED] = (StorageType.Double, SpecTypeId.Length, "Length"),
            [BuiltInParameter.DPART_VOLUME_COMPUTED] = (StorageType.Double, SpecTypeId.Volume, "Volume"),
            [BuiltInParameter.ELEM_CATEGORY_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Category"),
            [BuiltInParameter.ELEM_FAMILY_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Family"),
            [BuiltInParameter.ELEM_PARTITION_PARAM] = (StorageType.Integer, SpecTypeId.Int.Integer, "Workset"),
            [BuiltInParameter.ELEM_TYPE_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Type"),
            [BuiltInParameter.ELEM_TYPE_SYMBOL_FAMILY_NAME_PARAM] = (StorageType.String, SpecTypeId.String.Text, "Family Name"),
            [BuiltInParameter.END_EXTENSION] = (StorageType.Double, SpecTypeId.Length, "End Extension"),
            [BuiltInParameter.FABRICATION_LEVEL_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Reference Level"),
            [BuiltInParameter.FAMILY_ALLOW_CUT_WITH_VOIDS] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Cut with Voids When Loaded"),
            [BuiltInParameter.FAMILY_CONTENT_IS_ADAPTIVE] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Adaptive"),
            [BuiltInParameter.FAMILY_HEIGHT_PARAM] = (StorageType.Double, SpecTypeId.Length, "Height"),
            [BuiltInParameter.FAMILY_SHARED] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Shared"),
            [BuiltInParameter.FAMILY_WIDTH_PARAM] = (StorageType.Double, SpecTypeId.Length, "Width"),
            [BuiltInParameter.GENERIC_HEIGHT] = (StorageType.Double, SpecTypeId.Length, "Height"),
            [BuiltInParameter.GENERIC_WIDTH] = (StorageType.Double, SpecTypeId.Length, "Width"),
            [BuiltInParameter.HOST_AREA_COMPUTED] = (StorageType.Double, SpecTypeId.Area, "Area"),
            [BuiltInParameter.HOST_ID_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Host Id"),
            [BuiltInParameter.HOST_VOLUME_COMPUTED] = (StorageType.Double, SpecTypeId.Volume, "Volume"),
            [BuiltInParameter.ID_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Element ID"),
            [BuiltInParameter.INSTANCE_LENGTH_PARAM] = (StorageType.Double, SpecTypeId.Length, "Length"),
            [BuiltInParameter.PROJECT_NAME] = (StorageType.String, SpecTypeId.String.Text, "Project Name"),
            [BuiltInParameter.PROJECT_NUMBER] = (StorageType.String, SpecTypeId.String.Text, "Project Number"),
            [BuiltInParameter.RBS_CURVE_HEIGHT_PARAM] = (StorageType.Double, SpecTypeId.Length, "Height"),
            [BuiltInParameter.RBS_CURVE_WIDTH_PARAM] = (StorageType.Double, SpecTypeId.Length, "Width"),
            [BuiltInParameter.RBS_DUCT_SYSTEM_TYPE_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "System Type"),
            [BuiltInParameter.RBS_SYSTEM_NAME_PARAM] = (StorageType.String, SpecTypeId.String.Text, "System Name"),
            [BuiltInParameter.REBAR_ELEM_LENGTH] = (StorageType.Double, SpecTypeId.Length, "Bar Length"),
            [BuiltInParameter.ROOM_DEPARTMENT] = (StorageType.String, SpecTypeId.String.Text, "Department"),
            [BuiltInParameter.ROOM_NAME] = (StorageType.String, SpecTypeId.String.Text, "Name"),
            [BuiltInParameter.ROOM_NUMBER] = (StorageType.String, SpecTypeId.String.Text, "Number"),
            [BuiltInParameter.SCHEDULE_LEVEL_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Level"),
            [BuiltInParameter.SECTION_COARSER_SCALE_PULLDOWN_METRIC] = (StorageType.Integer, SpecTypeId.Int.Integer, "Hide at scales coarser than"),
            [BuiltInParameter.SPACE_ASSOC_ROOM_NAME] = (StorageType.String, SpecTypeId.String.Text, "Room Name"),
            [BuiltInParameter.SPACE_ASSOC_ROOM_NUMBER] = (StorageType.String, SpecTypeId.String.Text, "Room Number"),
            [BuiltInParameter.START_EXTENSION] = (StorageType.Double, SpecTypeId.Length, "Start Extension"),
            [BuiltInParameter.STRUCTURAL_BEAM_END0_ELEVATION] = (StorageType.Double, SpecTypeId.Length, "Elevation at Top Start"),
            [BuiltInParameter.STRUCTURAL_BEAM_END0_EXTENSION] = (StorageType.Double, SpecTypeId.Length, "Start Extension"),
            [BuiltInParameter.STRUCTURAL_BEAM_END1_ELEVATION] = (StorageType.Double, SpecTypeId.Length, "Elevation at Top End"),
            [BuiltInParameter.STRUCTURAL_BEAM_END1_EXTENSION] = (StorageType.Double, SpecTypeId.Length, "End Extension"),
            [BuiltInParameter.STRUCTURAL_BEND_DIR_ANGLE] = (StorageType.Double, SpecTypeId.Angle, "Cross-Section Rotation"),
            [BuiltInParameter.INSTANCE_REFERENCE_LEVEL_PARAM] = (StorageType.ElementId, new ForgeTypeId(), "Reference Level"),
            [BuiltInParameter.Y_JUSTIFICATION] = (StorageType.Integer, new ForgeTypeId(), "y Justification"),
            [BuiltInParameter.Z_JUSTIFICATION] = (StorageType.Integer, new ForgeTypeId(), "z Justification"),
            [BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH] = (StorageType.Double, SpecTypeId.Length, "Cut Length"),
            [BuiltInParameter.STRUCTURAL_MATERIAL_TYPE] = (StorageType.Integer, SpecTypeId.Int.Integer, "Material for Model Behavior"),
            [BuiltInParameter.STRUCTURAL_REBAR_ARRAY_VOLUME] = (StorageType.Double, SpecTypeId.Volume, "Reinforcement Volume"),
            [BuiltInParameter.SYMBOL_FAMILY_AND_TYPE_NAMES_PARAM] = (StorageType.String, SpecTypeId.String.Text, "Family and Type"),
            [BuiltInParameter.UNIFORMAT_CODE] = (StorageType.String, SpecTypeId.String.Text, "Assembly Code"),
            [BuiltInParameter.UNIFORMAT_DESCRIPTION] = (StorageType.String, SpecTypeId.String.Text, "Assembly Description"),
            [BuiltInParameter.VIEWER_ANNOTATION_CROP_ACTIVE] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Annotation Crop"),
            [BuiltInParameter.VIEWER_BOUND_OFFSET_FAR] = (StorageType.Double, SpecTypeId.Length, "Far Clip Offset"),
            [BuiltInParameter.VIEWER_CROP_REGION_VISIBLE] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Crop Region Visible"),
            [BuiltInParameter.VIEWER_DETAIL_NUMBER] = (StorageType.String, SpecTypeId.String.Text, "Detail Number"),
            [BuiltInParameter.VIEWER_MODEL_CLIP_BOX_ACTIVE] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Section Box"),
            [BuiltInParameter.VIEWER_SUBDISCIPLINE] = (StorageType.String, SpecTypeId.String.Text, "Sub-Discipline"),
            [BuiltInParameter.VIEW_DETAIL_LEVEL] = (StorageType.Integer, SpecTypeId.Int.Integer, "Detail Level"),
            [BuiltInParameter.WALL_BASE_OFFSET] = (StorageType.Double, SpecTypeId.Length, "Base Offset"),
            [BuiltInParameter.WALL_KEY_REF_PARAM] = (StorageType.Integer, SpecTypeId.Int.Integer, "Location Line"),
            [BuiltInParameter.WALL_STRUCTURAL_SIGNIFICANT] = (StorageType.Integer, SpecTypeId.Boolean.YesNo, "Structural"),
            [BuiltInParameter.WALL_USER_HEIGHT_PARAM] = (StorageType.Double, SpecTypeId.Length, "Unconnected Height"),
        };

        /// <summary>
        /// Gives null for any parameter not in Known; Revit has a label for every built-in
        /// parameter, for example through LabelUtils.GetLabelFor.
        /// </summary>
        internal static string LabelOf(BuiltInParameter parameter) => Known.TryGetValue(parameter, out var known) ? known.Label : null;

        internal static StorageType StorageTypeOf(BuiltInParameter parameter)
        {
            if (Known.TryGetValue(parameter, out var known))
                return known.Storage;
            // Unlisted parameters get a storage type guessed from fragments of the enum name;
            // Revit fixes each parameter's storage type itself, so a guess can differ from it.
            string name = parameter.ToString();
            if (name.EndsWith("_ID_PARAM") || name.EndsWith("LEVEL_PARAM") || name.Contains("_TYPE_PARAM"))
                return StorageType.ElementId;
            if (name.Contains("NAME") || name.Contains("MARK") || name.Contains("COMMENTS") || name.Contains("DESCRIPTION")
                || name.Contains("NUMBER") || name.Contains("CODE") || name.EndsWith("_TEXT"))
                return StorageType.String;
            if (name.Contains("ACTIVE") || name.Contains("VISIBLE") || name.Contains("IS_"))
                return StorageType.Integer;
            return StorageType.Double;
        }

        internal static ForgeTypeId SpecOf(BuiltInParameter parameter)
        {
            if (Known.TryGetValue(parameter, out var known))
                return known.Spec;
            string name = parameter.ToString();
            switch (StorageTypeOf(parameter))
            {
                case StorageType.String:
                    return SpecTypeId.String.Text;
                case StorageType.Integer:
                    return name.Contains("ACTIVE") || name.Contains("VISIBLE") ? SpecTypeId.Boolean.YesNo : SpecTypeId.Int.Integer;
                case StorageType.Double:
                    // Unlisted doubles get Angle or Length by name alone, so an area parameter
                    // such as ROOM_AREA gets Length here, where Revit gives it the Area spec.
                    return name.Contains("ANGLE") || name.Contains("ROTATION") ? SpecTypeId.Angle : SpecTypeId.Length;
                default:
                    return new ForgeTypeId();
            }
        }
    }
}
