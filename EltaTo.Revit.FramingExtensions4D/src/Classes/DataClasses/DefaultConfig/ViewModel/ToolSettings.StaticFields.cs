using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public partial class ToolSettings
    {
        /// <summary>
        /// The framing code reads these settings from the global fields: a command copies them there
        /// when it starts, and the document's assembly updater follows the main assembly and copies
        /// setting.
        /// </summary>
        public void SetSettingsToStaticFields(Document doc)
        {
            GLOBAL_SETTINGS.DISALLOW_JOINS = DissallowJoins ?? true;
            GLOBAL_SETTINGS.MITTER_TOP_BOTTOM_PLATES = MitterTopBottomPlates ?? false;
            GLOBAL_SETTINGS.AUTO_ALLIGN_CRIPPLES_WITH_STUDS = AutoAllignCripplesWithStuds ?? true;
            GLOBAL_SETTINGS.RIGHT_SIDE_ROTATE_TYPE = RIGHT_SIDE_ROTATE_TYPE;
            GLOBAL_SETTINGS.ALLOW_DGLR_BIGGER_THEN_STUD_SPACING = AllowFirstLastSpacingBiggerThenStudSpacing;
            GLOBAL_SETTINGS.AutomaticallyLoadTypesByNameFromLibrary = AutomaticallyLoadTypesByNameFromLibrary;
            GLOBAL_SETTINGS.AutomaticallyCreateNewTypes = AllowToCreateNewTypes;
            GLOBAL_SETTINGS.TEMPORARY_FIND_TYPES_BY_ID = FindTypesById;

            if (GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS != null)
            {
                GLOBAL_STATE.FRAMING_ASSEMBLIES_DYNAMIC_SETTINGS.ApplyDynamicSettings(this, doc);
            }
            else
            {
                GLOBAL_SETTINGS.EnableMainAssemblyAndCopiesMode = EnableMainAssemblyAndCopiesSystem;
            }
        }
    }
}
