namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions.RemovedResources
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class RemovedResources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal RemovedResources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions.RemovedResources.RemovedResources", typeof(RemovedResources).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string buttonAutomaticalyInsert
        {
            get { return ResourceManager.GetString("buttonAutomaticalyInsert", resourceCulture); }
        }

        internal static string buttonSelectInsertionLimitByElement
        {
            get { return ResourceManager.GetString("buttonSelectInsertionLimitByElement", resourceCulture); }
        }

        internal static string cellValueBaseOffset
        {
            get { return ResourceManager.GetString("cellValueBaseOffset", resourceCulture); }
        }

        internal static string cellValueCalculatedHeight
        {
            get { return ResourceManager.GetString("cellValueCalculatedHeight", resourceCulture); }
        }

        internal static string cellValueDefaultHeight
        {
            get { return ResourceManager.GetString("cellValueDefaultHeight", resourceCulture); }
        }

        internal static string cellValueLevel
        {
            get { return ResourceManager.GetString("cellValueLevel", resourceCulture); }
        }

        internal static string cellValueLimitOffset
        {
            get { return ResourceManager.GetString("cellValueLimitOffset", resourceCulture); }
        }

        internal static string cellValueUpperLimit
        {
            get { return ResourceManager.GetString("cellValueUpperLimit", resourceCulture); }
        }

        internal static string checkBoxGotoViewbyLevel
        {
            get { return ResourceManager.GetString("checkBoxGotoViewbyLevel", resourceCulture); }
        }

        internal static string columnHeaderParameter
        {
            get { return ResourceManager.GetString("columnHeaderParameter", resourceCulture); }
        }

        internal static string columnHeaderValue
        {
            get { return ResourceManager.GetString("columnHeaderValue", resourceCulture); }
        }

        internal static string ConfigurationPlaceRoomSpaceForm
        {
            get { return ResourceManager.GetString("ConfigurationPlaceRoomSpaceForm", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedExhaustAirflowByArea
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedExhaustAirflowByArea", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedExhaustAirflowByChangesPerHour
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedExhaustAirflowByChangesPerHour", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedExhaustAirflowByFixtureUnit
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedExhaustAirflowByFixtureUnit", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedExhaustAirflowByPerson
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedExhaustAirflowByPerson", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedExhaustAirflowBySpace
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedExhaustAirflowBySpace", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedSupplyAirflowByArea
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedSupplyAirflowByArea", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedSupplyAirflowByChanges
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedSupplyAirflowByChanges", resourceCulture); }
        }

        internal static string menuItemCalculateSpecifiedSupplyAirflowByPerson
        {
            get { return ResourceManager.GetString("menuItemCalculateSpecifiedSupplyAirflowByPerson", resourceCulture); }
        }

        internal static string menuItemDuplicateWithoutHvacId
        {
            get { return ResourceManager.GetString("menuItemDuplicateWithoutHvacId", resourceCulture); }
        }

        internal static string messageColumnHVACIDMustExist
        {
            get { return ResourceManager.GetString("messageColumnHVACIDMustExist", resourceCulture); }
        }

        internal static string messageFileNameWasNotDefined
        {
            get { return ResourceManager.GetString("messageFileNameWasNotDefined", resourceCulture); }
        }

        internal static string messageFollowingParametersAreMissing
        {
            get { return ResourceManager.GetString("messageFollowingParametersAreMissing", resourceCulture); }
        }

        internal static string messageInitialFileWasNotFound
        {
            get { return ResourceManager.GetString("messageInitialFileWasNotFound", resourceCulture); }
        }

        internal static string messageInsertedSpaces
        {
            get { return ResourceManager.GetString("messageInsertedSpaces", resourceCulture); }
        }

        internal static string messageInsertedSpacesByRoom
        {
            get { return ResourceManager.GetString("messageInsertedSpacesByRoom", resourceCulture); }
        }

        internal static string messageInsertedSpacesBySelectedRooms
        {
            get { return ResourceManager.GetString("messageInsertedSpacesBySelectedRooms", resourceCulture); }
        }

        internal static string messageLevelForRoomNotFound
        {
            get { return ResourceManager.GetString("messageLevelForRoomNotFound", resourceCulture); }
        }

        internal static string messageLevelForRoomNotFoundYesNoCancel
        {
            get { return ResourceManager.GetString("messageLevelForRoomNotFoundYesNoCancel", resourceCulture); }
        }

        internal static string messageNoApropriateSpaceForSelectedRoom
        {
            get { return ResourceManager.GetString("messageNoApropriateSpaceForSelectedRoom", resourceCulture); }
        }

        internal static string messageNoBoundaryForRoom
        {
            get { return ResourceManager.GetString("messageNoBoundaryForRoom", resourceCulture); }
        }

        internal static string messageNoBoundaryForSpace
        {
            get { return ResourceManager.GetString("messageNoBoundaryForSpace", resourceCulture); }
        }

        internal static string messageNoDataToProcess
        {
            get { return ResourceManager.GetString("messageNoDataToProcess", resourceCulture); }
        }

        internal static string messageNoLevel
        {
            get { return ResourceManager.GetString("messageNoLevel", resourceCulture); }
        }

        internal static string messageNoRooms
        {
            get { return ResourceManager.GetString("messageNoRooms", resourceCulture); }
        }

        internal static string messagePleaseCofigureLevelsAndDefaultHeight
        {
            get { return ResourceManager.GetString("messagePleaseCofigureLevelsAndDefaultHeight", resourceCulture); }
        }

        internal static string messagePleaseSelectOneRoom
        {
            get { return ResourceManager.GetString("messagePleaseSelectOneRoom", resourceCulture); }
        }

        internal static string messageRefreshDataError
        {
            get { return ResourceManager.GetString("messageRefreshDataError", resourceCulture); }
        }

        internal static string messageUnboundedHeightValue
        {
            get { return ResourceManager.GetString("messageUnboundedHeightValue", resourceCulture); }
        }

        internal static string messageUnexpectedError
        {
            get { return ResourceManager.GetString("messageUnexpectedError", resourceCulture); }
        }
    }
}
