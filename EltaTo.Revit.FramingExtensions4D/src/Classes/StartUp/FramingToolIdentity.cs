/*
 * Switches a set of static flags shared by several libraries between framing-tool values and the
 * values set when the tool is released. SetStaticFields also resets the parameter persistor,
 * stores the document, and picks steel or wood framing from a tool name string. UnSetStaticFields
 * selects the combined wood-and-steel type and the wall frame host type. Most flags set in one
 * method receive the opposite value in the other, while the view config folder name and the two
 * error-shown flags get the same value in both.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop;
using EltaTo.CompoundStructureExtensions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.StartUp
{
    public  class FramingToolIdentity
    {
        /// <summary>
        /// val is lowercased before comparing. "steel" and "concrete" select steel framing, and
        /// "wood" and "sip" select wood. Any other value leaves WPT, IsMetalFraming and the
        /// type-check flag as they were. A null val throws at ToLower after all earlier flags have
        /// already been set.
        /// </summary>
        public static void SetStaticFields(Document doc, string val)
        {
            GLOBAL_STATE.ResetParameterPersistor();
            GLOBAL_SETTINGS.SetStaticDocument(doc);
            GLOBAL_SETTINGS.USE_SHEET_NUMBER_POSTFIX = true;
            GLOBAL_PARAMETERS.IsWallPlus = true;
            GLOBAL_PARAMETERS.IsFramingTool = true;
            HostObjectProfileUtilities.IsFramingTool = true;
            GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED = false;
            GLOBAL_PARAMETERS.VIEW_CONFS_FOLDER_NAME = "viewConfigs";
            GLOBAL_SETTINGS.IsSmartAssemblies = false;
            SheetTemplateConfigItem.ONLY_TEMPLATE_SHEETS = false;
            AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = true;
            GLOBAL_PARAMETERS.UseSepartateMetricAndImperialWorkshops = true;
            // Assigns a new list built from raw built-in category ids, replacing whatever list was
            // held before.
            GLOBAL_PARAMETERS.TagCategories = new System.Collections.Generic.List<BuiltInCategory>() { (BuiltInCategory)(-2005015), (BuiltInCategory)(-2009040), (BuiltInCategory)(-2000270), (BuiltInCategory)(-2005015) };
            GLOBAL_SETTINGS.ROTATE90_TOP_BOTTOM_PLATE_VISIBLE = true;
            // Both error-shown flags are cleared on every call, here and in UnSetStaticFields
            // alike.
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
            if (val.ToLower()=="steel" || val.ToLower() == "concrete")
            {
                GLOBAL_STATE.WPT = WallPlusType.Steel;
                FramingSymbolUtils.IsMetalFraming = true;
                FramingSymbolUtils.CheckAdditionalParametersIfTypeCreationIsDisabled = true;
            }
            else if (val.ToLower()=="wood" || val.ToLower() == "sip")
            {
                GLOBAL_STATE.WPT = WallPlusType.Wood;
                FramingSymbolUtils.IsMetalFraming = false;
                FramingSymbolUtils.CheckAdditionalParametersIfTypeCreationIsDisabled = false;
            }
        }
        

        /// <summary>
        /// Unlike SetStaticFields, this neither resets the parameter persistor nor touches the
        /// stored document. It does set FRAME_HOST_TYPE, which SetStaticFields leaves alone.
        /// </summary>
        public static void UnSetStaticFields()
        {
            GLOBAL_SETTINGS.USE_SHEET_NUMBER_POSTFIX = false;
            GLOBAL_PARAMETERS.IsWallPlus = false;
            GLOBAL_PARAMETERS.IsFramingTool = false;
            HostObjectProfileUtilities.IsFramingTool = false;
            GLOBAL_SETTINGS.ASSEMBLY_VIEW_NAME_CHANGES_ON_VIEW_TYPE_CHANGED = true;
            GLOBAL_PARAMETERS.VIEW_CONFS_FOLDER_NAME = "viewConfigs";
            GLOBAL_SETTINGS.IsSmartAssemblies = true;
            SheetTemplateConfigItem.ONLY_TEMPLATE_SHEETS = true;
            AssemblyViewConfig.ASSEMBLY_VIEW_CONFIGS_SPARATE_FOR_METRIC_IMPERIAL = false;
            GLOBAL_PARAMETERS.UseSepartateMetricAndImperialWorkshops = false;
            // This three-entry list shares its first id with the framing list but differs in the
            // others.
            GLOBAL_PARAMETERS.TagCategories = new System.Collections.Generic.List<BuiltInCategory>() { (BuiltInCategory)(-2005015), (BuiltInCategory)(-2009020), (BuiltInCategory)(-2009040) };
            // Selects the combined wood-and-steel type no matter which type SetStaticFields chose.
            GLOBAL_STATE.WPT = WallPlusType.WoodAndSteel;
            FramingSymbolUtils.IsMetalFraming = false;
            GLOBAL_SETTINGS.ROTATE90_TOP_BOTTOM_PLATE_VISIBLE = false;
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreation = false;
            FramingSymbolUtils.ErrorMessageShownDisabledTypeCreationAndContinue = false;
            FramingSymbolUtils.CheckAdditionalParametersIfTypeCreationIsDisabled = false;
            GLOBAL_STATE.FRAME_HOST_TYPE = FrameHostType.WallFrame;
        }

        /// <summary>
        /// Instances carry no state; both methods are static.
        /// </summary>
        public FramingToolIdentity()
        {
        }


    }
}
