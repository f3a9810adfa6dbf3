/*
 * Extends the base bid-data commands controller for the element grid. It registers named commands
 * that send menu clicks to handlers on the BidData control, builds the matching context-menu items
 * (some grouped under parent items with drop-down children), and copies them into menu-strip
 * items. At run time two passes keep the menus in step with the data. HideCommands shows or hides
 * category-specific commands using the category ids held by BidData.BidDataHolder.
 * dataGridView_SelectionChanged first disables every command, then re-enables those that suit the
 * current cell, column and row selection, and hands the per-row checks to
 * EnableCommandsWhichRequireElementFromActiveDocument, which counts how many rows meet each
 * category or type condition. The ExecuteCommand flag is cleared before column selection and
 * restored after it, which suspends that recalculation while columns are being chosen.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.BIDGUI.CommandManager;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using System;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.Extentions.BIDGUI.CommandsController
{
    using BimTreeCore = EltaTo.BimTreeCore.GlobalConstants;

    /// <summary>
    /// Each override calls its base implementation first, so the commands and items defined here
    /// are added after the base controller's own. The BimTreeCore menu-name strings are the shared
    /// keys that tie a Command, its context-menu item, and the EnableCommand and SetVisibleCommand
    /// calls together.
    /// </summary>
    public class BidDataCommandsController_Elements : BidDataCommandsController
    {

        #region Constructors

        /// <summary>
        /// Adds no state of its own; any setup is left to the base constructor.
        /// </summary>
        public BidDataCommandsController_Elements()
        {
        }

        /// <summary>
        /// Hands the grid user control to the base constructor; this class stores nothing else.
        /// </summary>
        public BidDataCommandsController_Elements(UserControls.UcBidData bidData) : base(bidData)
        {
        }

        #endregion


        #region Commands

        /// <summary>
        /// Registers one Command per menu name, pairing the BimTreeCore key with the BidData click
        /// handler that runs it. The key string is what links a command to its context-menu item
        /// and to the enable and visibility calls further down.
        /// </summary>
        public override void AddCommandsToCommandManager()
        {

            // Base commands go in first, so the element-specific ones follow them in the command
            // list.
            base.AddCommandsToCommandManager();
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopy, BidData.menuItemCopy_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemPaste, BidData.menuItemPaste_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopyValue, BidData.menuItemCopyValue_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopyValueFromHost, BidData.menuItemCopyValueFromHost_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopyValueFromRoom, BidData.menuItemCopyValueFromRoom_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopyValueFromSpace, BidData.menuItemCopyValueFromSpace_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemChangeValue, BidData.menuItemChangeValue_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemShowRoomDataLessWall, BidData.menuItemShowRoomDataLessWall_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemShowRoomsDataByCeilingHeight, BidData.menuItemShowRoomsDataByCeilingHeight_Click));
            // The show-room-data entry is a parent item whose drop-down holds the less-wall and
            // ceiling-height items. It therefore gets EmptyCommandHandler, and the work is done by
            // the two child commands registered just above.
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemShowRoomData, EmptyCommandHandler));
            // The calculate-value key is bound to the handler variant whose name carries formula
            // persistence, not to a plain calculate handler.
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateValue, BidData.menuItemCalculateValue_Click_WithFormulasPersistance));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemFilterSelectedElemnts, BidData.menuItemFilterSelectedEleemnts_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSortMark, BidData.menuItemSortMark_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetZone, BidData.menuItemSetZone_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCreateSharedParameters, BidData.menuItemCreateSharedParameters_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemShowGeneralParameterCreationForm, BidData.menuItemShowGeneralParameterCreationForm_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCreateSchedule, BidData.menuItemCreateSchedule_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemDrawAreaBoundaries, BidData.menuItemDrawAreaBoundaries_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateOrientationConf, BidData.menuItemCalculateOrientationConf_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceNestedType, BidData.menuItemReplaceNestedType_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemRenameTypeNameByConfiguration, BidData.menuItemRenameTypeNameByConfiguration_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemChangeType, BidData.menuItemChangeType_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceType, BidData.menuItemReplaceType_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceElementWithMapping, BidData.menuItemReplaceElementWithMapping_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceWindow, BidData.menuItemReplaceWindow_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceDoor, BidData.menuItemReplaceDoor_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemWriteHandFlipOrientation, BidData.menuItemWriteHandFlipOrientation_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateOrientation, BidData.menuItemCalculateOrientation_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetSwingDirection, BidData.menuItemSetSwingDirection_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCopyHostElementMark, BidData.menuItemCopyHostElementMark_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateAreas, BidData.menuItemCalculateAreas_Click));

            // Each of the three framing-location-mark children has its own handler. Their parent,
            // registered with EmptyCommandHandler right after them, only opens the drop-down built
            // in CreateSetFramingLocationMartMenuItems.
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetFramingLocationMarkStart, BidData.menuItemSetFramingLocationMarkStart_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetFramingLocationMarkLocation, BidData.menuItemSetFramingLocationMark_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetFramingLocationMarkEnd, BidData.menuItemSetFramingLocationMarkEnd_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemSetFramingLocationMark, EmptyCommandHandler));

            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemReplaceCurtainWallWithWindow, BidData.menuItemReplaceCurtainWall_Click));

            // The six elevation commands cover project, shared and level references at top and
            // bottom. Their parent key, menuItemCalculateElevations, gets no Command here,
            // although the enable pass still enables it.
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsProjectTop, BidData.menuItemCalculateElevationsProjectTop_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsProjectBottom, BidData.menuItemCalculateElevationsProjectBottom_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsSharedTop, BidData.menuItemCalculateElevationsSharedTop_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsSharedBottom, BidData.menuItemCalculateElevationsSharedBottom_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsLevelTop, BidData.menuItemCalculateElevationsLevelTop_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateElevationsLevelBottom, BidData.menuItemCalculateElevationsLevelBottom_Click));

            // The six coordinate commands pair shared or project coordinates with the start,
            // middle or end point. Like the elevations, their parent key
            // menuItemCalculateCoordinates is enabled later but not registered here.
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesSharedByStartPoint, BidData.menuItemCalculateCoordinatesSharedByStartPoint_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesSharedByMiddlePoint, BidData.menuItemCalculateCoordinatesSharedByMiddlePoint_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesSharedByEndPoint, BidData.menuItemCalculateCoordinatesSharedByEndPoint_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesProjectByStartPoint, BidData.menuItemCalculateCoordinatesProjectByStartPoint_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesProjectByMiddlePoint, BidData.menuItemCalculateCoordinatesProjectByMiddlePoint_Click));
            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemCalculateCoordinatesProjectByEndPoint, BidData.menuItemCalculateCoordinatesProjectByEndPoint_Click));

            _commandManager.Commands.Add(new Command(BimTreeCore.menuItemWriteCurrentDate, BidData.menuItemWriteCurrentDate_Click));

        }
        #endregion


        #region Context Menu Items

        /// <summary>
        /// Builds the context-menu items and stores each in _contextMenuItems under its Name. Items
        /// with children are built by the Create...MenuItems helpers, which add only the parent to
        /// the dictionary.
        /// </summary>
        public override void CreateContextMenuItems()
        {
            // Base items come first. The dictionary is keyed by Name, so an item here that shared
            // a name with a base item would make Add throw.
            base.CreateContextMenuItems();

            ToolStripMenuItem copyItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopy, BimTreeCore.menuItemCopy, "", "");
            // Ctrl+C and Ctrl+V are attached only to the copy and paste items; no other item in
            // this class gets a shortcut key.
            copyItem.ShortcutKeys = Keys.Control | Keys.C;
            _contextMenuItems.Add(copyItem.Name, copyItem);

            ToolStripMenuItem pasteItem = CreateToolStripMenuItem(BimTreeCore.menuItemPaste, BimTreeCore.menuItemPaste, "", "");
            pasteItem.ShortcutKeys = Keys.Control | Keys.V;
            _contextMenuItems.Add(pasteItem.Name, pasteItem);

            ToolStripMenuItem copyValueItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopyValue, BimTreeCore.menuItemCopyValue, "", "");
            _contextMenuItems.Add(copyValueItem.Name, copyValueItem);
            ToolStripMenuItem copyValueFromHostItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopyValueFromHost, BimTreeCore.menuItemCopyValueFromHost, "", "");
            _contextMenuItems.Add(copyValueFromHostItem.Name, copyValueFromHostItem);
            ToolStripMenuItem copyValueFromRoomItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopyValueFromRoom, BimTreeCore.menuItemCopyValueFromRoom, "", "");
            _contextMenuItems.Add(copyValueFromRoomItem.Name, copyValueFromRoomItem);
            ToolStripMenuItem copyValueFromSpaceItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopyValueFromSpace, BimTreeCore.menuItemCopyValueFromSpace, "", "");
            _contextMenuItems.Add(copyValueFromSpaceItem.Name, copyValueFromSpaceItem);
            ToolStripMenuItem calculateValueItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateValue, BimTreeCore.menuItemCalculateValue, "", "");
            _contextMenuItems.Add(calculateValueItem.Name, calculateValueItem);
            // A few items pass a non-empty third argument, a key string that differs from the
            // item's own name; most pass an empty string.
            ToolStripMenuItem createSharedParametersItem = CreateToolStripMenuItem(BimTreeCore.menuItemCreateSharedParameters, BimTreeCore.menuItemCreateSharedParameters, "globalCaptionCreateNewSharedParameter", "");
            _contextMenuItems.Add(createSharedParametersItem.Name, createSharedParametersItem);
            ToolStripMenuItem createScheduleItem = CreateToolStripMenuItem(BimTreeCore.menuItemCreateSchedule, BimTreeCore.menuItemCreateSchedule, "menuItemCreateUpdateSchedule", "");
            _contextMenuItems.Add(createScheduleItem.Name, createScheduleItem);
            ToolStripMenuItem drawAreaBoundariesItem = CreateToolStripMenuItem(BimTreeCore.menuItemDrawAreaBoundaries, BimTreeCore.menuItemDrawAreaBoundaries, "", "");
            _contextMenuItems.Add(drawAreaBoundariesItem.Name, drawAreaBoundariesItem);
            ToolStripMenuItem calculateOrientationConfItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateOrientationConf, BimTreeCore.menuItemCalculateOrientationConf, "", "");
            _contextMenuItems.Add(calculateOrientationConfItem.Name, calculateOrientationConfItem);
            ToolStripMenuItem replaceNestedTypeItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceNestedType, BimTreeCore.menuItemReplaceNestedType, "", "");
            _contextMenuItems.Add(replaceNestedTypeItem.Name, replaceNestedTypeItem);
            ToolStripMenuItem filterSelectedElementsItem = CreateToolStripMenuItem(BimTreeCore.menuItemFilterSelectedElemnts, BimTreeCore.menuItemFilterSelectedElemnts, "menuItemShowSelectedElements", "");
            _contextMenuItems.Add(filterSelectedElementsItem.Name, filterSelectedElementsItem);
            ToolStripMenuItem renameTypeNameByConfigurationItem = CreateToolStripMenuItem(BimTreeCore.menuItemRenameTypeNameByConfiguration, BimTreeCore.menuItemRenameTypeNameByConfiguration, "", "");
            _contextMenuItems.Add(renameTypeNameByConfigurationItem.Name, renameTypeNameByConfigurationItem);
            ToolStripMenuItem changeTypeItem = CreateToolStripMenuItem(BimTreeCore.menuItemChangeType, BimTreeCore.menuItemChangeType, "", "");
            _contextMenuItems.Add(changeTypeItem.Name, changeTypeItem);
            ToolStripMenuItem replaceTypeItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceType, BimTreeCore.menuItemReplaceType, "menuItemReplaceElement", "");
            _contextMenuItems.Add(replaceTypeItem.Name, replaceTypeItem);
            ToolStripMenuItem replaceElementWithMappingItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceElementWithMapping, BimTreeCore.menuItemReplaceElementWithMapping, "menuItemReplaceElementWithMapping", "");
            _contextMenuItems.Add(replaceElementWithMappingItem.Name, replaceElementWithMappingItem);
            ToolStripMenuItem replaceWindowItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceWindow, BimTreeCore.menuItemReplaceWindow, "", "");
            _contextMenuItems.Add(replaceWindowItem.Name, replaceWindowItem);
            ToolStripMenuItem replaceDoorItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceDoor, BimTreeCore.menuItemReplaceDoor, "", "");
            _contextMenuItems.Add(replaceDoorItem.Name, replaceDoorItem);
            ToolStripMenuItem writeHandFlipOrientationItem = CreateToolStripMenuItem(BimTreeCore.menuItemWriteHandFlipOrientation, BimTreeCore.menuItemWriteHandFlipOrientation, "", "");
            _contextMenuItems.Add(writeHandFlipOrientationItem.Name, writeHandFlipOrientationItem);
            ToolStripMenuItem calculateOrientationItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateOrientation, BimTreeCore.menuItemCalculateOrientation, "", "");
            _contextMenuItems.Add(calculateOrientationItem.Name, calculateOrientationItem);
            ToolStripMenuItem setSwingDirectionItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetSwingDirection, BimTreeCore.menuItemSetSwingDirection, "", "");
            _contextMenuItems.Add(setSwingDirectionItem.Name, setSwingDirectionItem);
            ToolStripMenuItem copyHostElementMarkItem = CreateToolStripMenuItem(BimTreeCore.menuItemCopyHostElementMark, BimTreeCore.menuItemCopyHostElementMark, "", "");
            _contextMenuItems.Add(copyHostElementMarkItem.Name, copyHostElementMarkItem);
            ToolStripMenuItem calculateAreasItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateAreas, BimTreeCore.menuItemCalculateAreas, "", "");
            _contextMenuItems.Add(calculateAreasItem.Name, calculateAreasItem);

            // Grouped items are inserted here among the flat items. Each helper adds a single
            // parent entry, and the children live only in that parent's DropDownItems.
            CreateShowRoomDataMenuItems();

            ToolStripMenuItem setZoneItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetZone, BimTreeCore.menuItemSetZone, "", "");
            _contextMenuItems.Add(setZoneItem.Name, setZoneItem);

            CreateSetFramingLocationMartMenuItems();

            ToolStripMenuItem replaceCurtainWallWithWindowItem = CreateToolStripMenuItem(BimTreeCore.menuItemReplaceCurtainWallWithWindow, BimTreeCore.menuItemReplaceCurtainWallWithWindow, "", "");
            _contextMenuItems.Add(replaceCurtainWallWithWindowItem.Name, replaceCurtainWallWithWindowItem);

            // The sort-mark item passes a form tab-page key as its third argument rather than a
            // menu key.
            ToolStripMenuItem sortMarkItem = CreateToolStripMenuItem(BimTreeCore.menuItemSortMark, BimTreeCore.menuItemSortMark, "FormSortMark_TabPageSortMark", "");
            _contextMenuItems.Add(sortMarkItem.Name, sortMarkItem);

            CreateCalculateElevationsMenuItems();

            CreateCalculateCoordinatesMenuItems();

            // Unlike the other items, the write-current-date item passes its own BimTreeCore name
            // as the third argument as well.
            ToolStripMenuItem writeCurrentDateItem = CreateToolStripMenuItem(BimTreeCore.menuItemWriteCurrentDate, BimTreeCore.menuItemWriteCurrentDate, BimTreeCore.menuItemWriteCurrentDate, "");
            _contextMenuItems.Add(writeCurrentDateItem.Name, writeCurrentDateItem);

        }

        /// <summary>
        /// Builds the coordinates parent with six children: shared and project coordinates taken at
        /// the start, middle or end point. The children are not added to _contextMenuItems
        /// themselves, so they can only be reached through the parent's drop-down.
        /// </summary>
        private void CreateCalculateCoordinatesMenuItems()
        {

            ToolStripMenuItem sharedByStartPointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesSharedByStartPoint, BimTreeCore.menuItemCalculateCoordinatesSharedByStartPoint, "menuItemSharedByStartPoint", "");
            ToolStripMenuItem sharedByMiddlePointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesSharedByMiddlePoint, BimTreeCore.menuItemCalculateCoordinatesSharedByMiddlePoint, "menuItemSharedByMiddlePoint", "");
            ToolStripMenuItem sharedByEndPointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesSharedByEndPoint, BimTreeCore.menuItemCalculateCoordinatesSharedByEndPoint, "menuItemSharedByEndPoint", "");
            ToolStripMenuItem projectByStartPointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesProjectByStartPoint, BimTreeCore.menuItemCalculateCoordinatesProjectByStartPoint, "menuItemProjectByStartPoint", "");
            ToolStripMenuItem projectByMiddlePointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesProjectByMiddlePoint, BimTreeCore.menuItemCalculateCoordinatesProjectByMiddlePoint, "menuItemProjectByMiddlePoint", "");
            ToolStripMenuItem projectByEndPointItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinatesProjectByEndPoint, BimTreeCore.menuItemCalculateCoordinatesProjectByEndPoint, "menuItemProjectByEndPoint", "");

            ToolStripMenuItem calculateCoordinatesItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateCoordinates, BimTreeCore.menuItemCalculateCoordinates, "menuItemCalculateCoordinates", "");
            // Children appear in array order: all three shared variants, then all three project
            // variants.
            calculateCoordinatesItem.DropDownItems.AddRange(new ToolStripItem[] { sharedByStartPointItem, sharedByMiddlePointItem, sharedByEndPointItem, projectByStartPointItem, projectByMiddlePointItem, projectByEndPointItem });

            _contextMenuItems.Add(calculateCoordinatesItem.Name, calculateCoordinatesItem);
        }

        /// <summary>
        /// Builds the elevations parent and its six children, which also stay out of
        /// _contextMenuItems.
        /// </summary>
        private void CreateCalculateElevationsMenuItems()
        {

            ToolStripMenuItem projectTopItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsProjectTop, BimTreeCore.menuItemCalculateElevationsProjectTop, "", "");
            ToolStripMenuItem projectBottomItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsProjectBottom, BimTreeCore.menuItemCalculateElevationsProjectBottom, "", "");
            ToolStripMenuItem sharedTopItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsSharedTop, BimTreeCore.menuItemCalculateElevationsSharedTop, "", "");
            ToolStripMenuItem sharedBottomItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsSharedBottom, BimTreeCore.menuItemCalculateElevationsSharedBottom, "", "");
            ToolStripMenuItem levelTopItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsLevelTop, BimTreeCore.menuItemCalculateElevationsLevelTop, "", "");
            ToolStripMenuItem levelBottomItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevationsLevelBottom, BimTreeCore.menuItemCalculateElevationsLevelBottom, "", "");

            ToolStripMenuItem calculateElevationsItem = CreateToolStripMenuItem(BimTreeCore.menuItemCalculateElevations, BimTreeCore.menuItemCalculateElevations, "", "");
            // The drop-down lists the shared items first, then project, then level, which is not
            // the order in which the variables above were created.
            calculateElevationsItem.DropDownItems.AddRange(new ToolStripItem[] { sharedTopItem, sharedBottomItem, projectTopItem, projectBottomItem, levelTopItem, levelBottomItem});

            _contextMenuItems.Add(calculateElevationsItem.Name, calculateElevationsItem);
        }

        /// <summary>
        /// Builds the framing-location-mark parent with start, location and end children. The
        /// parent key is the one HideCommands shows or hides, and the enable pass switches it
        /// together with its three children.
        /// </summary>
        private void CreateSetFramingLocationMartMenuItems()
        {

            ToolStripMenuItem markStartItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetFramingLocationMarkStart, BimTreeCore.menuItemSetFramingLocationMarkStart, "", "");
            ToolStripMenuItem markLocationItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetFramingLocationMarkLocation, BimTreeCore.menuItemSetFramingLocationMarkLocation, "", "");
            ToolStripMenuItem markEndItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetFramingLocationMarkEnd, BimTreeCore.menuItemSetFramingLocationMarkEnd, "", "");
            ToolStripMenuItem setFramingLocationMarkItem = CreateToolStripMenuItem(BimTreeCore.menuItemSetFramingLocationMark, BimTreeCore.menuItemSetFramingLocationMark, "", "");

            setFramingLocationMarkItem.DropDownItems.AddRange(new ToolStripItem[] { markStartItem, markLocationItem, markEndItem});

            _contextMenuItems.Add(setFramingLocationMarkItem.Name, setFramingLocationMarkItem);
        }

        /// <summary>
        /// Builds the show-room-data parent with its two children. The parent carries its own
        /// third-argument key and is the item that HideCommands toggles.
        /// </summary>
        private void CreateShowRoomDataMenuItems()
        {
            ToolStripMenuItem lessWallItem = CreateToolStripMenuItem(BimTreeCore.menuItemShowRoomDataLessWall, BimTreeCore.menuItemShowRoomDataLessWall, "", "");
            ToolStripMenuItem byCeilingHeightItem = CreateToolStripMenuItem(BimTreeCore.menuItemShowRoomsDataByCeilingHeight, BimTreeCore.menuItemShowRoomsDataByCeilingHeight, "", "");
            ToolStripMenuItem showRoomDataItem = CreateToolStripMenuItem(BimTreeCore.menuItemShowRoomData, BimTreeCore.menuItemShowRoomData, "menuItemShowRoomsData", "");
            showRoomDataItem.DropDownItems.AddRange(new ToolStripItem[] { lessWallItem, byCeilingHeightItem });
            _contextMenuItems.Add(showRoomDataItem.Name, showRoomDataItem);
        }

        /// <summary>
        /// Runs the base copying first and then copies this class's context items; the guard skips
        /// the call when there are none.
        /// </summary>
        public override void CreateMenuStripItemsFromContexMenuItems()
        {
            base.CreateMenuStripItemsFromContexMenuItems();

            if (_contextMenuItems != null && _contextMenuItems.Count > 0)
            {
                CreateMenuStripItemsFromContextMenuItems(_contextMenuItems);
            }
        }

        /// <summary>
        /// Copies each context-menu item into a menu-strip item keyed by that item's Tag text.
        /// Entries that are not ToolStripMenuItem, such as separators, are skipped.
        /// </summary>
        public override void CreateMenuStripItemsFromContextMenuItems(Dictionary<string, ToolStripItem> items)
        {
            if (items != null && items.Count > 0)
            {
                foreach (KeyValuePair<string, ToolStripItem> item in items)
                {
                    ToolStripMenuItem toolStripMenuItem = item.Value as ToolStripMenuItem;
                    if (toolStripMenuItem != null)
                    {
                        // The second argument tells CreatMenuStripItemFromToolStripItem whether
                        // the item has drop-down children. For example, it is true for the
                        // coordinates parent with six children and false for the copy item.
                        ToolStripMenuItem mi = CreatMenuStripItemFromToolStripItem(toolStripMenuItem, toolStripMenuItem.DropDownItems != null && toolStripMenuItem.DropDownItems.Count > 0);
                        // The key is the new item's Tag, not its Name. That Tag must be non-null
                        // and distinct across items, because ToString is called on it and
                        // Dictionary.Add rejects a repeated key.
                        _menuStripItems.Add(mi.Tag.ToString(), mi);
                    }
                }
            }
        }

        /// <summary>
        /// Shows or hides category-specific commands according to the category ids held by
        /// BidDataHolder; commands not named here keep whatever visibility they already had.
        /// Nothing happens when the id list is null or empty, and any exception is swallowed, so a
        /// failure part way through leaves the settings made up to that point.
        /// </summary>
        public override void HideCommands()
        {
            try
            {
                if (BidData.BidDataHolder.CategoriesId != null && BidData.BidDataHolder.CategoriesId.Count > 0)
                {
                    if (menuStrip != null && menuStrip.Items != null && menuStrip.Items.Count > 0)
                    {
                        // Separators are unhidden before the visibility pass, so the cleanup at
                        // the end starts from the full set and decides again which separators are
                        // redundant.
                        GuiControlUtils.UnhideSeparators(menuStrip.Items);
                    }
                    List<long> categoriesId = BidData.BidDataHolder.CategoriesId;
                    
                    // Each command is visible when the list contains its id. For example, a list
                    // holding only -2000023 shows replace door, calculate areas, set swing
                    // direction and both orientation commands, and hides set zone, show room data,
                    // draw area boundaries, replace curtain wall, replace window and framing
                    // location mark.
                    SetVisibleCommand(BimTreeCore.menuItemSetZone, categoriesId.Contains(-2003600));
                    
                    SetVisibleCommand(BimTreeCore.menuItemShowRoomData, categoriesId.Contains(-2000160));
                    
                    SetVisibleCommand(BimTreeCore.menuItemDrawAreaBoundaries, categoriesId.Contains(-2000051));
                    
                    SetVisibleCommand(BimTreeCore.menuItemReplaceCurtainWallWithWindow, categoriesId.Contains(-2000011));
                    
                    SetVisibleCommand(BimTreeCore.menuItemReplaceDoor, categoriesId.Contains(-2000023));

                    SetVisibleCommand(BimTreeCore.menuItemReplaceWindow, categoriesId.Contains(-2000014));

                    // Framing location mark is shown for either of two ids, the same pair that
                    // categoryFramingRelatedCount counts in the enable pass.
                    SetVisibleCommand(BimTreeCore.menuItemSetFramingLocationMark, categoriesId.Contains(-2001320) || categoriesId.Contains(-2000011));
                    
                    // Calculate areas and both orientation commands share this three-id set, which
                    // is also the set behind categoryDoorOrWindowRelatedCount and
                    // categoryAreaRelate.
                    SetVisibleCommand(BimTreeCore.menuItemCalculateAreas, categoriesId.Contains(-2000023) || categoriesId.Contains(-2000151) || categoriesId.Contains(-2000014));

                    // Swing direction uses the two-id subset that categoryRelevantOrientationCount
                    // counts.
                    SetVisibleCommand(BimTreeCore.menuItemSetSwingDirection, categoriesId.Contains(-2000014) || categoriesId.Contains(-2000023));

                    SetVisibleCommand(BimTreeCore.menuItemCalculateOrientation, categoriesId.Contains(-2000023) || categoriesId.Contains(-2000151) || categoriesId.Contains(-2000014));

                    SetVisibleCommand(BimTreeCore.menuItemCalculateOrientationConf, categoriesId.Contains(-2000023) || categoriesId.Contains(-2000151) || categoriesId.Contains(-2000014));

                    if (menuStrip != null && menuStrip.Items != null && menuStrip.Items.Count > 0)
                    {
                        // Hiding items can leave separators side by side or at either end of the
                        // strip; this call clears those out after the visibility pass.
                        GuiControlUtils.ClearOutMenuStripFromRedundantToolStripSeparators(menuStrip.Items);
                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Clears ExecuteCommand, so selection changes raised while columns are being chosen skip
        /// the enable pass.
        /// </summary>
        public override void bidData_BeforeSelectColumns(object sender, EventArgs e)
        {
            ExecuteCommand = false;
        }

        /// <summary>
        /// Restores ExecuteCommand and runs the selection handler once, passing the grid as sender,
        /// so command states match the selection left after choosing columns.
        /// </summary>
        public override void bidData_AfterSelectColumns(object sender, EventArgs e)
        {
            ExecuteCommand = true;
            if (BidData != null && BidData.dataGridView != null)
            {
                // The EventArgs passed is null; dataGridView_SelectionChanged never reads it.
                dataGridView_SelectionChanged(BidData.dataGridView, null);
            }
        }

        /// <summary>
        /// Recomputes which commands are enabled for the current grid selection. It starts by
        /// disabling every command, so any command not re-enabled below stays off. It does nothing
        /// when ExecuteCommand is false, when the command list is empty, or when the sender is not
        /// a DataGridView.
        /// </summary>
        public override void dataGridView_SelectionChanged(object sender, EventArgs e)
        {
            if (ExecuteCommand && _commandManager != null && _commandManager.Commands != null && _commandManager.Commands.Commands != null && _commandManager.Commands.Commands.Count > 0)
            {
                DataGridView dataGridView = sender as DataGridView;
                if (dataGridView != null)
                {
                    EnableAllCommands(false);
                    if (BidData._elementViewControl != null && BidData._elementViewControl.HiddenElements.Count > 0)
                    {
                        // Unhide is offered only when the element view control tracks at least one
                        // hidden element.
                        EnableCommand(BimTreeCore.menuItemUnhideHiddenElements, true);
                    }
                    // Remove filter, create schedule and the parameter-creation form are enabled
                    // for any selection, including an empty one.
                    EnableCommand(BimTreeCore.menuItemRemoveFilter, true);
                    EnableCommand(BimTreeCore.menuItemCreateSchedule, true);
                    EnableCommand(BimTreeCore.menuItemShowGeneralParameterCreationForm, true);
                    // Sort, distinct values, copy to clipboard and filter by selected data need at
                    // least one selected cell. Paste also needs exactly one cell; for example,
                    // three selected cells leave paste disabled.
                    if (dataGridView.SelectedCells != null && dataGridView.SelectedCells.Count > 0)
                    {
                        EnableCommand(BimTreeCore.menuItemSort, true);
                        EnableCommand(BimTreeCore.menuItemDistinctValues, true);
                        EnableCommand(BimTreeCore.menuItemCopyToClipboard, true);
                        EnableCommand(BimTreeCore.menuItemFilterBySelectedData, true);
                        if (dataGridView.SelectedCells.Count == 1)
                        {
                            EnableCommand(BimTreeCore.menuItemPaste, true);
                        }

                    }

                    // Columns and rows are derived from the selected cells. noReadOnlyCells is
                    // computed once and shared by the column check here and by
                    // DefineStateForChangeValue.
                    List<DataGridViewColumn> columns = DgvUtils.GetSelectedColumns(dataGridView);
                    bool noReadOnlyCells = DgvUtils.AllCellsNotReadOnly(dataGridView);
                    // Copy and select column need exactly one selected column. Calculate value and
                    // write current date also need that column, and every selected cell, to be
                    // writable.
                    if (columns.Count == 1)
                    {
                        EnableCommand(BimTreeCore.menuItemCopy, true);
                        EnableCommand(BimTreeCore.menuItemSelectColumn, true);
                        if (noReadOnlyCells && !columns[0].ReadOnly)
                        {
                            EnableCommand(BimTreeCore.menuItemCalculateValue, true);
                            EnableCommand(BimTreeCore.menuItemWriteCurrentDate, true);
                        }

                    }
                    // Rows are taken from the cell selection. DataGridView.SelectedRows is read
                    // separately, and only for the delete-rows check.
                    List<DataGridViewRow> selectedRows = DgvUtils.GetSelectedRowsByCells(dataGridView);

                    // Both calls run after the blanket disable, so they mostly turn commands on.
                    // Where an EnableCommand call passes a false condition, it simply confirms the
                    // command as disabled.
                    DefineStateForChangeValue(noReadOnlyCells, columns, selectedRows);
                    EnableCommandsWhichRequireElementFromActiveDocument(selectedRows, columns);


                }
            }
        }

        /// <summary>
        /// Enables change value when exactly one column is selected, that column is not read-only,
        /// and no selected cell is read-only; otherwise the command is left as the caller set it.
        /// Because the method is virtual, a subclass can change this rule. Exceptions are
        /// swallowed.
        /// </summary>
        public virtual void DefineStateForChangeValue(bool noReadOnlyCells, List<DataGridViewColumn> columns, List<DataGridViewRow> selectedRows)
        {
            try
            {
                if (columns.Count == 1 && noReadOnlyCells)
                {

                    // columns[0] is the only column here, because the check above requires Count
                    // to be 1.
                    if (!columns[0].ReadOnly)
                    {
                        EnableCommand(BimTreeCore.menuItemChangeValue, true);

                    }
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// enable commands which require active project document and possible element from selectedRows and iterate over selectedColumns if any parameter has value with type FamilyType
        /// </summary>
        protected virtual void EnableCommandsWhichRequireElementFromActiveDocument(List<DataGridViewRow> selectedRows, List<DataGridViewColumn> selectedColumns)
        {
            // anyElement and activeDocument start true and are only ever cleared. With no selected
            // rows the loop never runs, so both stay true: create shared parameters, insert
            // elements, filter, coordinates and elevations are enabled, while every all-rows count
            // test below fails.
            bool anyElement = true;
            bool activeDocument = true;
            // The host, room and space flags turn true as soon as one row qualifies. Unlike the
            // counter tests below, they do not need every row to qualify.
            bool hostElementAvaliableInActiveDoc = false;
            bool roomElementAvaliableInActiveDoc = false;
            bool spaceElementAvaliableInActiveDoc = false;
            // Each counter tallies the rows that meet one condition. After the loop, a command is
            // enabled when its count equals selectedRows.Count and is not zero, meaning every
            // selected row qualified. For example, with 4 rows and categoryFramingRelatedCount at
            // 3, the framing commands stay disabled. The non-zero test stops an empty selection
            // from passing as 0 == 0.
            int categoryFramingRelatedCount = 0;
            int categoryDoorOrWindowRelatedCount = 0;
            int categoryRelevantOrientationCount = 0;
            int categoryDoorRelevantOrientationCount = 0;
            int categoryWindowRelevantOrientationCount = 0;
            int categoryDataProjectInfoCount = 0;
            int categoryDataRoomCount = 0;
            int categoryAreaRelate = 0;
            int wallRelateCheckAreaCount = 0;
            // The first family instance that cannot take a type clears this flag. After that, no
            // further rows add to instanceTypeAssignableCount or sameFamilyCount.
            bool allTypesAreInstance = true;
            // -1 means no family has been recorded yet; the first family instance seen while
            // allTypesAreInstance holds sets it.
            long familyId = -1;
            int allElementsAreSameCategoryCount = 0;
            int sameFamilyCount = 0;
            int instanceTypeAssignableCount = 0;
            int framingFamilyAndWIndowCategoryCount = 0;
            bool familyTypeParameterFound = false;
            int categoryAreaBoundariesCount = 0;
            // Turns true once any processed row has a non-blank GroupID, and from then on it keeps
            // delete rows disabled.
            bool needEnableCommands = false;
            // Stays true only while every row with a category matches the first valid category
            // seen.
            bool elementHasSameCategory = true;
            // Starts at the invalid-id value and takes the first valid category id met;
            // countElementHasSameCategoryCount counts the rows whose category equals it.
            long categoryId = Autodesk.Revit.DB.ElementId.InvalidElementId.IntOrLong();
            int countElementHasSameCategoryCount = 0;


            foreach (DataGridViewRow selectedRow in selectedRows)
            {

                ElementInfoCS elementHid = null;
                if (selectedRow.DataGridView.Columns.Contains("ZALTEZAElementHid"))
                {
                    elementHid = selectedRow.Cells["ZALTEZAElementHid"].Value as ElementInfoCS;
                }

                // Rows are read from the hidden "ZALTEZAElementHid" column. If that column is missing,
                // every row counts as having no element.
                if (elementHid == null || elementHid.Element == null)
                {
                    anyElement = false;
                }

                if (elementHid?.Element != null)
                {
                    // A row whose element belongs to a document other than the current project
                    // document clears activeDocument but lets the loop go on.
                    if (!DocumentUtils.IsActiveUIDocument(BidData.DocumentHolder.CurrentProjectDocument, elementHid.Element.Document))
                    {
                        activeDocument = false;
                    }
                }
                else
                {
                    activeDocument = false;
                }

                // A row with no element clears both flags at once, so the loop stops at the first
                // such row. Past this point elementHid and its Element are non-null. Rows after
                // the break are never counted, so no all-rows count can match selectedRows.Count.
                if (!anyElement && !activeDocument)
                {
                    break;
                }

                if (!needEnableCommands)
                {
                    // Checked only until the first non-blank GroupID is found.
                    needEnableCommands = !string.IsNullOrWhiteSpace(elementHid.GroupID);
                }


                if (!hostElementAvaliableInActiveDoc && elementHid.Element != null)
                {
                    // Host data is looked up only until one row gives a non-blank HostID. That
                    // flag then enables copy value from host and, when all rows share one
                    // category, copy host element mark.
                    ElementInfoCS elemenetHet = ElementInfoCS.GetHostData(elementHid.Element);
                    if (elemenetHet != null && !string.IsNullOrWhiteSpace(elemenetHet.HostID))
                    {
                        hostElementAvaliableInActiveDoc = true;
                    }
                }

                if (!roomElementAvaliableInActiveDoc && elementHid.Room != null)
                {
                    roomElementAvaliableInActiveDoc = true;
                }

                if (!spaceElementAvaliableInActiveDoc && elementHid.Space != null)
                {
                    spaceElementAvaliableInActiveDoc = true;
                }

                // Counts walls whose type kind is Curtain. Replace curtain wall with window is
                // enabled only when every selected row is such a wall.
                if (elementHid.Element != null && elementHid.Element is Wall)
                {
                    Wall wall = elementHid.Element as Wall;
                    if (wall != null && wall.WallType.Kind == WallKind.Curtain)
                    {
                        wallRelateCheckAreaCount++;
                    }
                }

                // A row whose element has no category skips all category counting, so it fails
                // every all-rows test that depends on a category counter.
                if (elementHid.Element != null && elementHid.Element.Category != null)
                {

                    // Tracks whether all rows share one category. Categories A, A, A give a count
                    // of 3 with the flag still true. A, A, B clear the flag on the third row, and
                    // a row with an invalid category id clears it too.
                    if (elementHasSameCategory)
                    {
                        if (elementHid.Element.Category.Id != Autodesk.Revit.DB.ElementId.InvalidElementId)
                        {
                            if (categoryId == Autodesk.Revit.DB.ElementId.InvalidElementId.IntOrLong())
                            {
                                categoryId = elementHid.Element.Category.Id.IntOrLong();
                                countElementHasSameCategoryCount++;
                            }
                            else
                            {
                                if (elementHid.Element.Category.Id.IntOrLong() == categoryId)
                                {
                                    //happen only when category id has the same value as previous element
                                    countElementHasSameCategoryCount++;
                                }
                                else
                                {
                                    //happen when category id has changed value
                                    elementHasSameCategory = false;
                                }
                            }
                        }
                        else
                        {
                            elementHasSameCategory = false;
                        }
                    }

                    // These two ids count as framing related; they are the same ids HideCommands
                    // uses for the framing location mark.
                    if (elementHid.Element.Category.Id.IntOrLong() == -2001320 || elementHid.Element.Category.Id.IntOrLong() == -2000011)
                    {
                        categoryFramingRelatedCount++;
                    }

                    // Every family instance is counted here whatever its category. Write hand/flip
                    // orientation therefore needs every row to be a family instance, as well as
                    // all rows sharing one category.
                    if (elementHid.Element is FamilyInstance)
                    {
                        allElementsAreSameCategoryCount++;

                        if (allTypesAreInstance)
                        {
                            FamilyInstance familyInstance = elementHid.Element as FamilyInstance;
                            if (familyInstance != null)
                            {
                                if (!familyInstance.CanHaveTypeAssigned())
                                {
                                    allTypesAreInstance = false;
                                }
                                else
                                {
                                    instanceTypeAssignableCount++;
                                }

                                // Counts the rows whose family matches the first instance's
                                // family. With families F, F, G the third row adds nothing, so 2
                                // != 3 and change type stays disabled.
                                if (familyId == -1)
                                {
                                    familyId = familyInstance.Symbol.Family.Id.IntOrLong();
                                    sameFamilyCount++;
                                }
                                else if (familyId == familyInstance.Symbol.Family.Id.IntOrLong())
                                {
                                    sameFamilyCount++;
                                }


                            }

                        }
                    }


                    // Counts any element that can take a type, not only family instances. If the
                    // call throws, the row is left uncounted. Rename type name by configuration
                    // needs every row to be counted here.
                    try
                    {
                        if (elementHid.Element.CanHaveTypeAssigned())
                        {
                            framingFamilyAndWIndowCategoryCount++;
                        }
                    }
                    catch (Exception)
                    {
                    }


                    // This group matches the ids that make the orientation commands visible in
                    // HideCommands.
                    if (elementHid.Element.Category.Id.IntOrLong() == -2000014 || elementHid.Element.Category.Id.IntOrLong() == -2000023 || elementHid.Element.Category.Id.IntOrLong() == -2000151)
                    {
                        categoryDoorOrWindowRelatedCount++;
                    }

                    // Two of the three ids above count toward swing direction, and each of them
                    // also has its own counter, used for replace door and replace window.
                    if (elementHid.Element.Category.Id.IntOrLong() == -2000014 || elementHid.Element.Category.Id.IntOrLong() == -2000023)
                    {
                        categoryRelevantOrientationCount++;

                        if (elementHid.Element.Category.Id.IntOrLong() == -2000023)
                        {
                            categoryDoorRelevantOrientationCount++;
                        }

                        if (elementHid.Element.Category.Id.IntOrLong() == -2000014)
                        {
                            categoryWindowRelevantOrientationCount++;
                        }
                    }

                    // These single-id counters feed set zone, show room data and draw area
                    // boundaries; the same ids decide those commands' visibility in HideCommands.
                    if (elementHid.Element.Category.Id.IntOrLong() == -2003600)
                    {
                        categoryDataProjectInfoCount++;
                    }

                    if (elementHid.Element.Category.Id.IntOrLong() == -2000160)
                    {
                        categoryDataRoomCount++;
                    }

                    // Uses the same three-id set as categoryDoorOrWindowRelatedCount, but keeps a
                    // separate counter that drives calculate areas.
                    if (elementHid.Element.Category.Id.IntOrLong() == -2000014 || elementHid.Element.Category.Id.IntOrLong() == -2000023 || elementHid.Element.Category.Id.IntOrLong() == -2000151)
                    {
                        categoryAreaRelate++;
                    }

                    if (elementHid.Element.Category.Id.IntOrLong() == -2000051)
                    {
                        categoryAreaBoundariesCount++;
                    }
                }

                // With exactly one selected column, the column's name is looked up as an instance
                // or type parameter on each row's element. The lookup stops once one parameter
                // whose data type is a family type is found, and that single match enables replace
                // nested type.
                if (selectedColumns != null && selectedColumns.Count == 1 && !familyTypeParameterFound)
                {
                    bool instanceParameter = false;
                    Parameter parameter = elementHid.Element.GetParameter_InstanceOrType(selectedColumns[0].Name, ref instanceParameter);
                    if (parameter != null)
                    {
                        if (MyUnit.IsFamilyTypeForgeId(parameter.Definition.GetDataType()))
                        {
                            familyTypeParameterFound = true;
                        }
                    }

                }
            }

            // Create shared parameters needs every row reached by the loop to belong to the active
            // document.
            if (activeDocument)
            {
                EnableCommand(BimTreeCore.menuItemCreateSharedParameters, true);
            }

            if (anyElement)
            {
                EnableCommand(BimTreeCore.menuItemInsertElements, true);
            }

            // The category flag survives only when every selected row was counted as matching, for
            // example 3 matching out of 3 rows. A break, a row without a category, or an empty
            // selection makes the counts differ or leaves them at zero.
            if (elementHasSameCategory)
            {
                if (countElementHasSameCategoryCount != selectedRows.Count || countElementHasSameCategoryCount == 0)
                {
                    elementHasSameCategory = false;
                }
            }

            // After the check above, this means all selected rows share one valid category.
            if (elementHasSameCategory && countElementHasSameCategoryCount > 0)
            {
                EnableCommand(BimTreeCore.menuItemCopyValue, true);
            }

            // Together with the shared-category rule, a non-zero count here means every row has id
            // -2000051.
            if (elementHasSameCategory && categoryAreaBoundariesCount > 0)
            {
                EnableCommand(BimTreeCore.menuItemDrawAreaBoundaries, true);
            }

            // Everything below needs every selected row to carry an element from the active
            // document.
            if (anyElement && activeDocument)
            {

                EnableCommand(BimTreeCore.menuItemCopyValueFromHost, hostElementAvaliableInActiveDoc);

                EnableCommand(BimTreeCore.menuItemCopyValueFromRoom, roomElementAvaliableInActiveDoc);

                EnableCommand(BimTreeCore.menuItemCopyValueFromSpace, spaceElementAvaliableInActiveDoc);

                // Delete rows depends on whole-row selection in the grid and is withheld when any
                // row has a GroupID.
                if (!needEnableCommands && BidData.dataGridView.SelectedRows != null && BidData.dataGridView.SelectedRows.Count > 0)
                {
                    EnableCommand(BimTreeCore.menuItemDeleteRows, true);
                }

                // The view commands also need the element view control to exist.
                if (BidData._elementViewControl != null)
                {
                    EnableCommand(BimTreeCore.menuItemRefreshView, true);
                    EnableCommand(BimTreeCore.menuItemShowElementById, true);
                    EnableCommand(BimTreeCore.menuItemIsolateSelectedElementsInActiveView, true);

                }

                if (familyTypeParameterFound)
                {
                    EnableCommand(BimTreeCore.menuItemReplaceNestedType, true);
                }

                // Filter selected elements and the coordinate and elevation commands, parents and
                // children alike, need no further condition.
                EnableCommand(BimTreeCore.menuItemFilterSelectedElemnts, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinates, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesSharedByStartPoint, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesSharedByMiddlePoint, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesSharedByEndPoint, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesProjectByStartPoint, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesProjectByMiddlePoint, true);

                EnableCommand(BimTreeCore.menuItemCalculateCoordinatesProjectByEndPoint, true);


                EnableCommand(BimTreeCore.menuItemCalculateElevations, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsProjectTop, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsProjectBottom, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsSharedTop, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsSharedBottom, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsLevelTop, true);

                EnableCommand(BimTreeCore.menuItemCalculateElevationsLevelBottom, true);

                // The framing parent and its three children are enabled together, and only when
                // every row is framing related.
                EnableCommand(BimTreeCore.menuItemSetFramingLocationMark, categoryFramingRelatedCount == selectedRows.Count && categoryFramingRelatedCount != 0);

                EnableCommand(BimTreeCore.menuItemSetFramingLocationMarkStart, categoryFramingRelatedCount == selectedRows.Count && categoryFramingRelatedCount != 0);

                EnableCommand(BimTreeCore.menuItemSetFramingLocationMarkLocation, categoryFramingRelatedCount == selectedRows.Count && categoryFramingRelatedCount != 0);

                EnableCommand(BimTreeCore.menuItemSetFramingLocationMarkEnd, categoryFramingRelatedCount == selectedRows.Count && categoryFramingRelatedCount != 0);

                // Rename type name by configuration is enabled only when every row's element can
                // take a type.
                EnableCommand(BimTreeCore.menuItemRenameTypeNameByConfiguration, framingFamilyAndWIndowCategoryCount != 0 && framingFamilyAndWIndowCategoryCount == selectedRows.Count);

                // If a family instance that cannot take a type was met, change type, replace type
                // and replace with mapping are not touched. They then stay disabled from the
                // blanket disable at the start of the selection handler.
                if (allTypesAreInstance)
                {
                    EnableCommand(BimTreeCore.menuItemChangeType, sameFamilyCount == selectedRows.Count && sameFamilyCount != 0);

                    // Replace type and replace with mapping share one rule: every row is a family
                    // instance that can take a type.
                    EnableCommand(BimTreeCore.menuItemReplaceType, instanceTypeAssignableCount == selectedRows.Count && instanceTypeAssignableCount != 0);

                    EnableCommand(BimTreeCore.menuItemReplaceElementWithMapping, instanceTypeAssignableCount == selectedRows.Count && instanceTypeAssignableCount != 0);
                }


                // Calculate areas needs every row to have one of the three ids counted by
                // categoryAreaRelate.
                EnableCommand(BimTreeCore.menuItemCalculateAreas, categoryAreaRelate == selectedRows.Count && categoryAreaRelate != 0);

                EnableCommand(BimTreeCore.menuItemReplaceCurtainWallWithWindow, wallRelateCheckAreaCount == selectedRows.Count && wallRelateCheckAreaCount != 0);



                // The remaining commands need one shared category across all rows, so a mixed
                // selection keeps all of them disabled.
                if (elementHasSameCategory)
                {
                    EnableCommand(BimTreeCore.menuItemSortMark, true);

                    // Copy host element mark needs only one row with a host, not every row.
                    EnableCommand(BimTreeCore.menuItemCopyHostElementMark, hostElementAvaliableInActiveDoc);

                    // Swing direction needs every row in the two-id set, while both orientation
                    // commands below accept the wider three-id set.
                    EnableCommand(BimTreeCore.menuItemSetSwingDirection, categoryRelevantOrientationCount == selectedRows.Count && categoryRelevantOrientationCount != 0);

                    EnableCommand(BimTreeCore.menuItemCalculateOrientation, categoryDoorOrWindowRelatedCount == selectedRows.Count && categoryDoorOrWindowRelatedCount != 0);

                    EnableCommand(BimTreeCore.menuItemCalculateOrientationConf, categoryDoorOrWindowRelatedCount == selectedRows.Count && categoryDoorOrWindowRelatedCount != 0);

                    EnableCommand(BimTreeCore.menuItemWriteHandFlipOrientation, allElementsAreSameCategoryCount == selectedRows.Count && allElementsAreSameCategoryCount != 0);

                    // Set zone needs every row to have id -2003600.
                    EnableCommand(BimTreeCore.menuItemSetZone, categoryDataProjectInfoCount == selectedRows.Count && categoryDataProjectInfoCount != 0);

                    // Replace door and replace window each need every row to match their single
                    // id.
                    EnableCommand(BimTreeCore.menuItemReplaceDoor, categoryDoorRelevantOrientationCount == selectedRows.Count && categoryDoorRelevantOrientationCount != 0);

                    EnableCommand(BimTreeCore.menuItemReplaceWindow, categoryWindowRelevantOrientationCount == selectedRows.Count && categoryWindowRelevantOrientationCount != 0);

                    // The show-room-data parent and both of its children share one rule: every row
                    // has id -2000160.
                    EnableCommand(BimTreeCore.menuItemShowRoomData, categoryDataRoomCount == selectedRows.Count && categoryDataRoomCount != 0);

                    EnableCommand(BimTreeCore.menuItemShowRoomDataLessWall, categoryDataRoomCount == selectedRows.Count && categoryDataRoomCount != 0);

                    EnableCommand(BimTreeCore.menuItemShowRoomsDataByCeilingHeight, categoryDataRoomCount == selectedRows.Count && categoryDataRoomCount != 0);

                }

            }
        }

        #endregion
    }
}
