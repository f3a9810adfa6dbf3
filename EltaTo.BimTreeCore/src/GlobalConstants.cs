/*
 * Holds the string keys of the tree's menu items as compile-time constants, so the menus and any
 * command lists refer to the same text. Every value is spelled exactly like its field, so each
 * equals nameof of that field. After the separator entry, the keys are kept in alphabetical order.
 */
namespace EltaTo.BimTreeCore
{
    /// <summary>
    /// Names shared by the bim tree and its menus. A command list names a menu item by its name;
    /// menuItem_Separator in such a list stands for a separator line.
    /// </summary>
    public static class GlobalConstants
    {
        /// <summary>
        /// This key names no action. Keeping its text different from every item key is what lets a
        /// list tell a separator from a command.
        /// </summary>
        public const string menuItem_Separator = "menuItem_Separator";
        /// <summary>
        /// Being const, these strings are copied into each assembly that uses them when it
        /// compiles, so changing a value needs those assemblies rebuilt as well.
        /// </summary>
        public const string menuItemCalculateAreas = "menuItemCalculateAreas";
        /// <summary>
        /// The plain coordinates key is followed by six variants, one for each pairing of Project
        /// or Shared with a start, middle or end point. The variant names differ only in those
        /// words.
        /// </summary>
        public const string menuItemCalculateCoordinates = "menuItemCalculateCoordinates";
        public const string menuItemCalculateCoordinatesProjectByEndPoint = "menuItemCalculateCoordinatesProjectByEndPoint";
        public const string menuItemCalculateCoordinatesProjectByMiddlePoint = "menuItemCalculateCoordinatesProjectByMiddlePoint";
        public const string menuItemCalculateCoordinatesProjectByStartPoint = "menuItemCalculateCoordinatesProjectByStartPoint";
        public const string menuItemCalculateCoordinatesSharedByEndPoint = "menuItemCalculateCoordinatesSharedByEndPoint";
        public const string menuItemCalculateCoordinatesSharedByMiddlePoint = "menuItemCalculateCoordinatesSharedByMiddlePoint";
        public const string menuItemCalculateCoordinatesSharedByStartPoint = "menuItemCalculateCoordinatesSharedByStartPoint";
        /// <summary>
        /// Likewise, the plain elevations key is followed by six variants pairing Level, Project or
        /// Shared with Bottom or Top.
        /// </summary>
        public const string menuItemCalculateElevations = "menuItemCalculateElevations";
        public const string menuItemCalculateElevationsLevelBottom = "menuItemCalculateElevationsLevelBottom";
        public const string menuItemCalculateElevationsLevelTop = "menuItemCalculateElevationsLevelTop";
        public const string menuItemCalculateElevationsProjectBottom = "menuItemCalculateElevationsProjectBottom";
        public const string menuItemCalculateElevationsProjectTop = "menuItemCalculateElevationsProjectTop";
        public const string menuItemCalculateElevationsSharedBottom = "menuItemCalculateElevationsSharedBottom";
        public const string menuItemCalculateElevationsSharedTop = "menuItemCalculateElevationsSharedTop";
        /// <summary>
        /// Orientation has a plain key and a Conf key. They are separate items, each with its own
        /// text.
        /// </summary>
        public const string menuItemCalculateOrientation = "menuItemCalculateOrientation";
        public const string menuItemCalculateOrientationConf = "menuItemCalculateOrientationConf";
        public const string menuItemCalculateValue = "menuItemCalculateValue";
        public const string menuItemChangeType = "menuItemChangeType";
        public const string menuItemChangeValue = "menuItemChangeValue";
        /// <summary>
        /// The copy keys are grouped by their common prefix. Each still stands alone, and nothing
        /// here links one key to another.
        /// </summary>
        public const string menuItemCopy = "menuItemCopy";
        public const string menuItemCopyHostElementMark = "menuItemCopyHostElementMark";
        public const string menuItemCopyToClipboard = "menuItemCopyToClipboard";
        public const string menuItemCopyValue = "menuItemCopyValue";
        public const string menuItemCopyValueFromHost = "menuItemCopyValueFromHost";
        public const string menuItemCopyValueFromRoom = "menuItemCopyValueFromRoom";
        public const string menuItemCopyValueFromSpace = "menuItemCopyValueFromSpace";
        public const string menuItemCreateSchedule = "menuItemCreateSchedule";
        public const string menuItemCreateSharedParameters = "menuItemCreateSharedParameters";
        public const string menuItemDeleteRows = "menuItemDeleteRows";
        public const string menuItemDistinctValues = "menuItemDistinctValues";
        public const string menuItemDrawAreaBoundaries = "menuItemDrawAreaBoundaries";
        public const string menuItemFilterBySelectedData = "menuItemFilterBySelectedData";
        /// <summary>
        /// Like every key here, this value matches its field name letter for letter. Any place that
        /// writes the text by hand must use exactly the same spelling.
        /// </summary>
        public const string menuItemFilterSelectedElemnts = "menuItemFilterSelectedElemnts";
        public const string menuItemInsertElements = "menuItemInsertElements";
        public const string menuItemIsolateSelectedElementsInActiveView = "menuItemIsolateSelectedElementsInActiveView";
        public const string menuItemPaste = "menuItemPaste";
        public const string menuItemRefreshView = "menuItemRefreshView";
        public const string menuItemRemoveFilter = "menuItemRemoveFilter";
        public const string menuItemRenameTypeNameByConfiguration = "menuItemRenameTypeNameByConfiguration";
        /// <summary>
        /// Six replace keys follow in alphabetical order, each a separate menu item.
        /// </summary>
        public const string menuItemReplaceCurtainWallWithWindow = "menuItemReplaceCurtainWallWithWindow";
        public const string menuItemReplaceDoor = "menuItemReplaceDoor";
        public const string menuItemReplaceElementWithMapping = "menuItemReplaceElementWithMapping";
        public const string menuItemReplaceNestedType = "menuItemReplaceNestedType";
        public const string menuItemReplaceType = "menuItemReplaceType";
        public const string menuItemReplaceWindow = "menuItemReplaceWindow";
        public const string menuItemSelectColumn = "menuItemSelectColumn";
        /// <summary>
        /// The framing location mark key has three variants, End, Location and Start, placed after
        /// it by the alphabetical order.
        /// </summary>
        public const string menuItemSetFramingLocationMark = "menuItemSetFramingLocationMark";
        public const string menuItemSetFramingLocationMarkEnd = "menuItemSetFramingLocationMarkEnd";
        public const string menuItemSetFramingLocationMarkLocation = "menuItemSetFramingLocationMarkLocation";
        public const string menuItemSetFramingLocationMarkStart = "menuItemSetFramingLocationMarkStart";
        public const string menuItemSetSwingDirection = "menuItemSetSwingDirection";
        public const string menuItemSetZone = "menuItemSetZone";
        /// <summary>
        /// The Show keys sit together only because of the ordering; each one is its own entry.
        /// </summary>
        public const string menuItemShowElementById = "menuItemShowElementById";
        public const string menuItemShowGeneralParameterCreationForm = "menuItemShowGeneralParameterCreationForm";
        public const string menuItemShowRoomData = "menuItemShowRoomData";
        public const string menuItemShowRoomDataLessWall = "menuItemShowRoomDataLessWall";
        public const string menuItemShowRoomsDataByCeilingHeight = "menuItemShowRoomsDataByCeilingHeight";
        public const string menuItemSort = "menuItemSort";
        public const string menuItemSortMark = "menuItemSortMark";
        public const string menuItemUnhideHiddenElements = "menuItemUnhideHiddenElements";
        /// <summary>
        /// The last two keys close the list. A new key can be placed at its alphabetical position
        /// without changing any existing value.
        /// </summary>
        public const string menuItemWriteCurrentDate = "menuItemWriteCurrentDate";
        public const string menuItemWriteHandFlipOrientation = "menuItemWriteHandFlipOrientation";
    }
}
