namespace EltaTo.Revit.FramingExtensions4D.Forms.AssemblyErrorReport
{
    /// <summary>
    /// Kind of line in the report of assemblies made: what was done, or what went wrong.
    /// </summary>
    public enum ReportItemType
    {
        AssemblyCreated,
        AssemblyViewCreationNotAllowed,
        SettingAssemblyViewNameFailed,
        CalculateAssemblyWeightFailed,
        MainElementHasNoMaterial,
        MainElementMaterialDoesNotMatchAnyFaceMaterial,
        NoAssemblyRotationTransformSet,
        ViewTemplateNotFoundInCurrentProject,
        ViewTemplateIsInvalidForView,
        DimensonTypeNotFoundnCurrentProject,
        TextNoteTypeNotFoundInCurrentProject
    }
}
