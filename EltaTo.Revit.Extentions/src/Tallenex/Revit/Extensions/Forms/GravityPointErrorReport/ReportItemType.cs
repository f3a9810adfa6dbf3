/*
 * Lists result codes for assembly, view, sheet, material and tagging steps. Values are implicit
 * from zero in declaration order, so inserting or reordering members renumbers every later entry.
 */
namespace Tallenex.Revit.Extensions.Forms.GravityPointErrorReport
{
    public enum ReportItemType
    {
        NoAssemblyRotationTransformSet,
        AssemblyTypeNameWasNotUnque,
        AssemblyNameAlreadyExisted,
        AssemblyViewCreationNotAllowed,
        SettingAssemblyViewNameFailed,
        ViewTemplateIsInvalidForView,
        TitleBlockNotFoundInCurentProject,
        SheetNumberWasNotUnique,
        CannotFindViewConfigurationInAssemblyConfig,
        ViewTemplateNotFoundInCurrentProject,
        SheetTemplatesContainsSameView,
        CalculateAssemblyWeightFailed,
        MainElementHasNoMaterial,
        MainElementMaterialDoesNotMatchAnyFaceMaterial,
        DimensonTypeNotFoundnCurrentProject,
        TextNoteTypeNotFoundInCurrentProject,
        TagElementsFailed,
        /// <summary>
        /// The only entry that names a success, and it sits between failure codes at value 17.
        /// </summary>
        AssemblyCreated,
        MainElementCantFromAssemblyName,
    }
}
