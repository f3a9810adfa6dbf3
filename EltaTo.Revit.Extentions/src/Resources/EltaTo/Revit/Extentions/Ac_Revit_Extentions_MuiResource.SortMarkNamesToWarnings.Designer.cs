namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions
{
    internal partial class Ac_Revit_Extentions_MuiResource
    {
        internal static string SortMark_SMEnumStructuralUsage_Name_Automatic
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Automatic", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Brace
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Brace", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Column
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Column", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Girder
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Girder", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_HorizontalBracing
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_HorizontalBracing", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Joist
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Joist", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_KickerBracing
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_KickerBracing", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Other
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Other", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Purlin
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Purlin", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_TrussChord
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_TrussChord", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_TrussWeb
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_TrussWeb", resourceCulture); }
        }

        internal static string SortMark_SMEnumStructuralUsage_Name_Wall
        {
            get { return ResourceManager.GetString("SortMark_SMEnumStructuralUsage_Name_Wall", resourceCulture); }
        }

        internal static string SwingDirection_MarkLeft
        {
            get { return ResourceManager.GetString("SwingDirection_MarkLeft", resourceCulture); }
        }

        internal static string SwingDirection_MarkRight
        {
            get { return ResourceManager.GetString("SwingDirection_MarkRight", resourceCulture); }
        }

        internal static string TableDataFormatForm
        {
            get { return ResourceManager.GetString("TableDataFormatForm", resourceCulture); }
        }

        internal static string tabPageAnalyticalModelCategories
        {
            get { return ResourceManager.GetString("tabPageAnalyticalModelCategories", resourceCulture); }
        }

        internal static string tabPageAnnotationCategories
        {
            get { return ResourceManager.GetString("tabPageAnnotationCategories", resourceCulture); }
        }

        internal static string tabPageModelCategories
        {
            get { return ResourceManager.GetString("tabPageModelCategories", resourceCulture); }
        }

        internal static string textBoxToolTipKeys
        {
            get { return ResourceManager.GetString("textBoxToolTipKeys", resourceCulture); }
        }

        internal static string textBoxToolTipNotes
        {
            get { return ResourceManager.GetString("textBoxToolTipNotes", resourceCulture); }
        }

        internal static string toolTipDescriptionRecalculate
        {
            get { return ResourceManager.GetString("toolTipDescriptionRecalculate", resourceCulture); }
        }

        internal static string toolTipTitleRecalculate
        {
            get { return ResourceManager.GetString("toolTipTitleRecalculate", resourceCulture); }
        }

        internal static string treeViewElementDamper
        {
            get { return ResourceManager.GetString("treeViewElementDamper", resourceCulture); }
        }

        internal static string treeViewElementNewDamper
        {
            get { return ResourceManager.GetString("treeViewElementNewDamper", resourceCulture); }
        }

        internal static string treeViewElementNewOpening
        {
            get { return ResourceManager.GetString("treeViewElementNewOpening", resourceCulture); }
        }

        internal static string treeViewElementNewWindowOpening
        {
            get { return ResourceManager.GetString("treeViewElementNewWindowOpening", resourceCulture); }
        }

        internal static string treeViewElementOpening
        {
            get { return ResourceManager.GetString("treeViewElementOpening", resourceCulture); }
        }

        internal static string warnAssemblyViewCreationNotAllowed
        {
            get { return ResourceManager.GetString("warnAssemblyViewCreationNotAllowed", resourceCulture); }
        }

        internal static string warnCalculateAssemblyWeightFailed
        {
            get { return ResourceManager.GetString("warnCalculateAssemblyWeightFailed", resourceCulture); }
        }

        internal static string warnDimensonTypeNotFoundnCurrentProject
        {
            get { return ResourceManager.GetString("warnDimensonTypeNotFoundnCurrentProject", resourceCulture); }
        }

        internal static string warnMainElementHasNoMaterial
        {
            get { return ResourceManager.GetString("warnMainElementHasNoMaterial", resourceCulture); }
        }

        internal static string warnMainElementMaterialDoesNotMatchAnyFaceMaterial
        {
            get { return ResourceManager.GetString("warnMainElementMaterialDoesNotMatchAnyFaceMaterial", resourceCulture); }
        }

        internal static string warnNoAssemblyRotationTransformSet
        {
            get { return ResourceManager.GetString("warnNoAssemblyRotationTransformSet", resourceCulture); }
        }

        internal static string warnSettingAssemblyViewNameFailed
        {
            get { return ResourceManager.GetString("warnSettingAssemblyViewNameFailed", resourceCulture); }
        }

        internal static string warnSheetNumberWasNotUnique
        {
            get { return ResourceManager.GetString("warnSheetNumberWasNotUnique", resourceCulture); }
        }

        internal static string warnTagElementsFailed
        {
            get { return ResourceManager.GetString("warnTagElementsFailed", resourceCulture); }
        }

        internal static string warnTextNoteTypeNotFoundInCurrentProject
        {
            get { return ResourceManager.GetString("warnTextNoteTypeNotFoundInCurrentProject", resourceCulture); }
        }

        internal static string warnTitleBlockNotFoundInCurentProject
        {
            get { return ResourceManager.GetString("warnTitleBlockNotFoundInCurentProject", resourceCulture); }
        }

        internal static string warnViewTemplateIsInvalidForView
        {
            get { return ResourceManager.GetString("warnViewTemplateIsInvalidForView", resourceCulture); }
        }

        internal static string warnViewTemplateNotFoundInCurrentProject
        {
            get { return ResourceManager.GetString("warnViewTemplateNotFoundInCurrentProject", resourceCulture); }
        }
    }
}
