namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    /// <summary>
    /// The parameters a dimensionable item may be labelled with besides the host's built-in and
    /// shared ones: type parameters, family and type names, and width by height. INVALID (none)
    /// shares the value of the host's invalid built-in parameter; the others are positive, so an
    /// id tells them apart from built-in parameters, which are negative.
    /// </summary>
    public enum CustomBuiltInParameters
    {
        INVALID = -1,
        UNIFORMAT_CODE = 1,
        UNIFORMAT_DESCRIPTION,
        ALL_MODEL_DESCRIPTION,
        KEYNOTE_PARAM,
        ALL_MODEL_MODEL,
        ALL_MODEL_TYPE_COMMENTS,
        ALL_MODEL_TYPE_MARK,
        DOOR_COST,
        ALL_MODEL_MANUFACTURER,
        ALL_MODEL_URL,
        FamilyName,
        FamilyNameAndType,
        Type,
        CustomWidthAndHeight
    }
}
