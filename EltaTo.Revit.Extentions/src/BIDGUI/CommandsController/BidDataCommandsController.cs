/*
 * Connects a data-grid user control to a command manager by building a context menu, a side menu
 * strip inside a scrolling panel, and buttons. Each menu item and button stores a command name in
 * its Tag. The Assign methods match that Tag against the manager's Commands and add the control to
 * the command's UIInstances, so Enabled and Visible set by name can reach every bound control.
 * Items and commands must exist before the Assign methods run, and the Insert methods only place
 * items that were already created. Most virtual methods are empty hooks that derived controllers
 * override.
 */
using EltaTo.BimTreeCore;
using EltaTo.Revit.Extentions.BIDGUI.CommandManager;
using EltaTo.Revit.Extentions.BIDGUI.UserControls;
using EltaTo.Revit.Extentions.Properties;
using EltaTo.Utilities;
using Ac.Mui;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace EltaTo.Revit.Extentions.BIDGUI.CommandsController
{
    public class BidDataCommandsController
    {
        /// <summary>
        /// Set through the constructor or the BidData property; every method that builds UI
        /// dereferences it.
        /// </summary>
        private UcBidData _bidData;

        public UcBidData BidData
        {
            get { return _bidData; }
            // The handlers are added on each assignment and none are removed here, so each
            // assignment adds another subscription to the new control's events.
            set
            {
                _bidData = value;
                // Subscribes only when both the control and its grid exist, so assigning null or a
                // control without a grid just stores the reference.
                if (_bidData is not null && _bidData.dataGridView is not null)
                {
                    _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
                    _bidData.BeforeSelectColumns += bidData_BeforeSelectColumns;
                    _bidData.AfterSelectColumns += bidData_AfterSelectColumns;
                }
            }
        }
        /// <summary>
        /// Empty virtual hooks that the setter and the constructor attach to the control's
        /// column-selection events; derived controllers override them to act before and after a
        /// column selection.
        /// </summary>
        public virtual void bidData_AfterSelectColumns(object sender, EventArgs e)
        { }
        public virtual void bidData_BeforeSelectColumns(object sender, EventArgs e)
        { }
        public bool ExecuteCommand = true;

        /// <summary>
        /// Holds commands keyed by name; every lookup by Tag, and every enable or visibility
        /// change, goes through its Commands collection.
        /// </summary>
        public CommandManager.CommandManager _commandManager = new CommandManager.CommandManager();





        /// <summary>
        /// Created in CreateSideMenuPlaceHolder to host menuStrip; it is not exposed outside this
        /// class.
        /// </summary>
        private Panel panel;
        public MenuStrip menuStrip;
        public ContextMenuStrip contextMenuStrip;
        /// <summary>
        /// Keyed by item Name. The Insert methods look items up by the command names in their
        /// ordering list, so a key must equal the name used in that list.
        /// </summary>
        public Dictionary<string, ToolStripItem> _contextMenuItems;
        public Dictionary<string, Button> _buttons;
        public Dictionary<string, ToolStripItem> _menuStripItems;
        /// <summary>
        /// Only ever incremented, so each separator made by this controller gets a distinct name
        /// across the context menu and the menu strip.
        /// </summary>
        public int toolStripSeparatorsCount;


        // ================ Constructor ================
        public BidDataCommandsController()
        { }
        /// <summary>
        /// Requires a non-null control with a grid, because unlike the property setter it
        /// subscribes without checking for null.
        /// </summary>
        public BidDataCommandsController(UcBidData bidData)
        {
            _bidData = bidData;
            _bidData.dataGridView.SelectionChanged += dataGridView_SelectionChanged;
            _bidData.BeforeSelectColumns += bidData_BeforeSelectColumns;
            _bidData.AfterSelectColumns += bidData_AfterSelectColumns;
        }


        // ================ GUI ================

        public void RegisterExecutors(List<CommandExecutor> executors)
        {
            // A null or empty list leaves the manager unchanged; each executor is registered under
            // its own executorName.
            if (executors is not null && executors.Count > 0)
            {
                foreach (CommandExecutor item in executors)
                {
                    _commandManager.AddExecutor(item.executorName, item);
                }
            }
        }



        public void CreateContextMenu()
        {
            // Основное контекстное меню ячейки
            if (_bidData is not null && _bidData.dataGridView is not null)
            {
                // Each call makes a fresh empty strip and replaces the grid's current one; items
                // are put into it later by InsertToolStripItemsToContextMenu.
                contextMenuStrip = new ContextMenuStrip();
                contextMenuStrip.Name = "contextMenuStrip";
                contextMenuStrip.Size = new System.Drawing.Size(210, 264);
                _bidData.dataGridView.ContextMenuStrip = contextMenuStrip;
            }
        }

       


        /// <summary>
        /// Requires _bidData to be set. Calling it again adds another panel to the same table cell
        /// and leaves the menuStrip field pointing at the newest strip.
        /// </summary>
        public void CreateSideMenuPlaceHolder()
        {
            panel = new Panel();
            menuStrip = new MenuStrip();
            // Layout is suspended while the panel is built and resumed afterwards, so the table
            // lays out once instead of on every property change.
            _bidData.tableLayoutPanelLeftSide.SuspendLayout();


            // 
            // menuStrip
            // 
            menuStrip.Dock = DockStyle.None;
            // Items are stacked vertically, which makes the strip a side menu rather than a
            // horizontal bar.
            menuStrip.LayoutStyle = ToolStripLayoutStyle.VerticalStackWithOverflow;
            menuStrip.Location = new System.Drawing.Point(0, 0);
            menuStrip.Name = "menuStrip";
            menuStrip.AutoSize = true;
            menuStrip.Size = new System.Drawing.Size(0, 0);
            menuStrip.TabIndex = 0;
            menuStrip.Text = "menuStrip";

            // 
            // panel1
            // 
            panel.AutoScroll = true;
            // With AutoSize set to GrowOnly and AutoScroll on, the panel can grow but never
            // shrinks below its content, and it scrolls when the menu is taller than the space
            // available.
            panel.AutoSizeMode = AutoSizeMode.GrowOnly;
            panel.AutoSize = true;
            panel.Controls.Add(menuStrip);
            panel.Dock = DockStyle.Fill;
            panel.Location = new System.Drawing.Point(0, 0);
            panel.Name = "panel1";
            panel.TabIndex = 1;
            panel.Width = 200;

            // Places the panel in column 1, row 0 of the left-side table.
            _bidData.tableLayoutPanelLeftSide.Controls.Add(panel, 1, 0);

            _bidData.tableLayoutPanelLeftSide.ResumeLayout(false);
            _bidData.tableLayoutPanelLeftSide.PerformLayout();
        }




        /// <summary>
        /// Binds command names to the control's click handlers. A menu item is only linked to a
        /// command whose name equals its Tag. The change-value item created below gets no command
        /// here, so it stays unbound unless an override adds one.
        /// </summary>
        public virtual void AddCommandsToCommandManager()
        {
            //поведение
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemDeleteRows, _bidData.menuItemDeleteRows_Click));
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemSelectColumn, _bidData.menuItemSelectColumn_Click));
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemFilterBySelectedData, _bidData.menuItemFilterBySelectedData_Click));


            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemDistinctValues, _bidData.menuItemDistinctValues_Click));
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemRemoveFilter, _bidData.menuItemRemoveFilter_Click));
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemSort, _bidData.menuItemSort_Click));
            _commandManager.Commands.Add(new CommandManager.Command(GlobalConstants.menuItemCopyToClipboard, _bidData.menuItemCopyToClipboard_Click));
        }





        public virtual void CreateContextMenuItems()
        {
            _contextMenuItems = new Dictionary<string, ToolStripItem>();
            // Name and Tag are the same constant, so the item's dictionary key, its lookup name
            // and its command name all match. With mlCode and text empty, the caption is the
            // localized string for that name.
            ToolStripMenuItem changeValueItem = CreateToolStripMenuItem(GlobalConstants.menuItemChangeValue, GlobalConstants.menuItemChangeValue);
            // Dictionary.Add throws on a duplicate name. Repeated calls are fine because the
            // dictionary is recreated at the start of the method.
            _contextMenuItems.Add(changeValueItem.Name, changeValueItem);

            ToolStripMenuItem deleteRowsItem = CreateToolStripMenuItem(GlobalConstants.menuItemDeleteRows, GlobalConstants.menuItemDeleteRows);
            _contextMenuItems.Add(deleteRowsItem.Name, deleteRowsItem);

            ToolStripMenuItem selectColumnItem = CreateToolStripMenuItem(GlobalConstants.menuItemSelectColumn, GlobalConstants.menuItemSelectColumn);
            _contextMenuItems.Add(selectColumnItem.Name, selectColumnItem);

            ToolStripMenuItem filterBySelectedDataItem = CreateToolStripMenuItem(GlobalConstants.menuItemFilterBySelectedData, GlobalConstants.menuItemFilterBySelectedData);
            _contextMenuItems.Add(filterBySelectedDataItem.Name, filterBySelectedDataItem);

            ToolStripMenuItem distinctValuesItem = CreateToolStripMenuItem(GlobalConstants.menuItemDistinctValues, GlobalConstants.menuItemDistinctValues);
            _contextMenuItems.Add(distinctValuesItem.Name, distinctValuesItem);

            ToolStripMenuItem removeFilterItem = CreateToolStripMenuItem(GlobalConstants.menuItemRemoveFilter, GlobalConstants.menuItemRemoveFilter);
            _contextMenuItems.Add(removeFilterItem.Name, removeFilterItem);


            ToolStripMenuItem sortItem = CreateToolStripMenuItem(GlobalConstants.menuItemSort, GlobalConstants.menuItemSort);
            _contextMenuItems.Add(sortItem.Name, sortItem);

            ToolStripMenuItem copyToClipboardItem = CreateToolStripMenuItem(GlobalConstants.menuItemCopyToClipboard, GlobalConstants.menuItemCopyToClipboard);
            _contextMenuItems.Add(copyToClipboardItem.Name, copyToClipboardItem);
        }

        /// <summary>
        /// The base version only allocates an empty dictionary, so InsertButtonsToFlowLayoutPanel
        /// adds nothing unless an override fills it.
        /// </summary>
        public virtual void CreateButtons()
        {
            _buttons = new Dictionary<string, Button>();
        }


        /// <summary>
        /// Allocates an empty dictionary only; overrides fill it, otherwise the menu-strip Insert
        /// and Assign methods do nothing.
        /// </summary>
        public virtual void CreateMenuStripItemsFromContexMenuItems()
        {
            _menuStripItems = new Dictionary<string, ToolStripItem>();
        }
        public virtual void CreateMenuStripItemsFromContextMenuItems(Dictionary<string, ToolStripItem> items)
        {
        }


        /// <summary>
        /// Walks the context menu items, binding each one whose Tag names a known command and then
        /// descending into its submenus. Top-level separators are skipped by the type test, but
        /// every menu item reached must have a non-null Tag, because Tag.ToString() is called on
        /// it.
        /// </summary>
        public virtual void AssignMenuStripItemInstancesToCommandUiInstances()

        {
            if (_contextMenuItems is not null && _contextMenuItems.Count > 0)
            {
                foreach (KeyValuePair<string, ToolStripItem> item in _contextMenuItems)
                {
                    if (item.Value is not null && item.Value is ToolStripMenuItem)
                    {
                        //Assign UI insances to Commands
                        if (_commandManager.Commands.ContainsKey(item.Value.Tag.ToString()))
                        {
                            // The item is wrapped in a one-element object array before it is added
                            // to the command's UIInstances.
                            _commandManager.Commands[item.Value.Tag.ToString()].UIInstances.Add(new object[] { item.Value });

                        }

                        if (item.Value is ToolStripMenuItem)
                        {
                            ToolStripMenuItem tsMenuItem = item.Value as ToolStripMenuItem;
                            if (tsMenuItem is not null && tsMenuItem.DropDownItems is not null && tsMenuItem.DropDownItems.Count > 0)
                            {
                                // Recurses into submenus so nested items are bound to their
                                // commands as well.
                                AssignMenuStripItemInstancesToCommandUiInstances(tsMenuItem.DropDownItems);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the top level, this applies no type test, so every child item, separators
        /// included, has its Tag read and needs a non-null one.
        /// </summary>
        private void AssignMenuStripItemInstancesToCommandUiInstances(ToolStripItemCollection toolStripItemCollection)
        {
            if (toolStripItemCollection is not null && toolStripItemCollection.Count > 0)
            {
                foreach (ToolStripItem item in toolStripItemCollection)
                {
                    //Assign UI insances to Commands
                    if (_commandManager.Commands.ContainsKey(item.Tag.ToString()))
                    {
                        _commandManager.Commands[item.Tag.ToString()].UIInstances.Add(new object[] { item });

                    }

                    if (item is ToolStripMenuItem)
                    {
                        ToolStripMenuItem tsMenuItem = item as ToolStripMenuItem;
                        if (tsMenuItem is not null && tsMenuItem.DropDownItems is not null && tsMenuItem.DropDownItems.Count > 0)
                        {
                            AssignMenuStripItemInstancesToCommandUiInstances(tsMenuItem.DropDownItems);
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Binds buttons by Tag in the same way as the menu items. A null button is skipped, but
        /// any other button must carry a non-null Tag.
        /// </summary>
        public virtual void AssignButtonInstancesToCommandUiInstances()
        {
            if (_buttons is not null)
            {
                foreach (KeyValuePair<string, Button> button in _buttons)
                {
                    //Assign UI insances to Commands
                    if (button.Value is not null && button.Value is not null)
                    {
                        if (_commandManager.Commands.ContainsKey(button.Value.Tag.ToString()))
                        {
                            _commandManager.Commands[button.Value.Tag.ToString()].UIInstances.Add(new object[] { button.Value });

                        }
                    }
                }
            }

        }

        public virtual void AssignMenuStripInstancesToCommandUiInstances()
        {
            if (_menuStripItems is not null && _menuStripItems.Count > 0)
            {
                AssignMenuStripItemsToCommandUiInstances(_menuStripItems);
            }
        }

        /// <summary>
        /// Null entries are skipped. Every other item, whatever its type, has its Tag read and is
        /// bound when the Tag names a known command; menu items also have their submenus walked.
        /// </summary>
        private void AssignMenuStripItemsToCommandUiInstances(Dictionary<string, ToolStripItem> menuStripItems)
        {
            if (menuStripItems is not null && menuStripItems.Count > 0)
            {
                foreach (KeyValuePair<string, ToolStripItem> item in menuStripItems)
                {
                    //Assign UI insances to Commands
                    if (item.Value is not null && item.Value is not null)
                    {
                        //Assign UI insances to Commands
                        if (_commandManager.Commands.ContainsKey(item.Value.Tag.ToString()))
                        {
                            _commandManager.Commands[item.Value.Tag.ToString()].UIInstances.Add(new object[] { item.Value });
                        }

                        if (item.Value is ToolStripMenuItem)
                        {
                            ToolStripMenuItem tsMenuItem = item.Value as ToolStripMenuItem;
                            if (tsMenuItem is not null && tsMenuItem.DropDownItems is not null && tsMenuItem.DropDownItems.Count > 0)
                            {
                                AssignMenuStripItemInstancesToCommandUiInstances(tsMenuItem.DropDownItems);
                            }
                        }
                    }
                }
            }
        }






        /// <summary>
        /// The list sets both which items appear and their order. Blank names are ignored, names
        /// with no created item are skipped silently, and the separator constant inserts a new
        /// separator. For example, {"A", separator, "B"} gives A, a separator, then B, provided A
        /// and B exist in _contextMenuItems.
        /// </summary>
        public virtual void InsertToolStripItemsToContextMenu(ContextMenuStrip contextMenu, List<string> commandsToInsertAndTheirOrder)
        {
            if (contextMenu is not null && _contextMenuItems is not null && _contextMenuItems.Count > 0)
            {
                foreach (string commandName in commandsToInsertAndTheirOrder)
                {
                    if (!string.IsNullOrWhiteSpace(commandName))
                    {
                        if (commandName == GlobalConstants.menuItem_Separator)
                        {
                            contextMenu.Items.Add(CreateToolStripSeparator());
                        }
                        else
                        {
                            if (_contextMenuItems.ContainsKey(commandName))
                            {
                                contextMenu.Items.Add(_contextMenuItems[commandName]);
                            }
                        }

                    }

                }
            }
        }
        /// <summary>
        /// Takes no ordering list; buttons are added in the order the dictionary enumerates its
        /// values.
        /// </summary>
        public virtual void InsertButtonsToFlowLayoutPanel(FlowLayoutPanel flowLayoutPanel)
        {
            if (flowLayoutPanel is not null && _buttons is not null && _buttons.Count > 0)
            {
                flowLayoutPanel.Controls.AddRange(_buttons.Values.ToArray());
            }
        }





        /// <summary>
        /// Needs menuStrip from CreateSideMenuPlaceHolder and filled _menuStripItems, otherwise it
        /// adds nothing. The ordering rules match InsertToolStripItemsToContextMenu.
        /// </summary>
        public virtual void InsertMenuStripItemsToMenuStripControl(List<string> commandsOrder)
        {
            if (menuStrip is not null && _menuStripItems is not null && _menuStripItems.Count > 0)
            {
                foreach (string commandName in commandsOrder)
                {

                    if (!string.IsNullOrWhiteSpace(commandName))
                    {
                        if (commandName == GlobalConstants.menuItem_Separator)
                        {
                            menuStrip.Items.Add(CreateToolStripSeparator());
                        }
                        else
                        {
                            if (_menuStripItems.ContainsKey(commandName))
                            {
                                menuStrip.Items.Add(_menuStripItems[commandName]);
                            }
                        }

                    }

                }
            }
        }

        public ToolStripSeparator CreateToolStripSeparator()
        {
            // Incremented before the name is built, so the first separator is named
            // toolStripSeparator1 and the third toolStripSeparator3.
            toolStripSeparatorsCount++;
            ToolStripSeparator toolStripSeparator = new ToolStripSeparator();
            toolStripSeparator.Name = "toolStripSeparator" + toolStripSeparatorsCount.ToString();
            toolStripSeparator.Size = new System.Drawing.Size(207, 6);
            return toolStripSeparator;
        }



        /// <summary>
        /// The Tag links the item to its command. The caption comes from text when it is given;
        /// otherwise it is the localized string for mlCode, or for name when mlCode is blank. For
        /// example, name "X" with empty mlCode and text gives Localization.GetString("X").
        /// </summary>
        public static ToolStripMenuItem CreateToolStripMenuItem(string name, string commandName, string mlCode = "", string text = "")
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem();
            menuItem.Name = name;
            menuItem.Tag = commandName;
            menuItem.Size = new System.Drawing.Size(210, 22);
            if (!string.IsNullOrWhiteSpace(text))
            {
                menuItem.Text = text;
            }
            else
            {
                menuItem.Text = Localization.GetString(string.IsNullOrWhiteSpace(mlCode) ? name : mlCode);
            }
            return menuItem;
        }

        /// <summary>
        /// A flat button that docks to fill its cell, has a minimum size of 80×23 and a 1-pixel
        /// bottom margin, with the same caption rules as CreateToolStripMenuItem.
        /// </summary>
        public static Button CreateButton(string name, string commandName, string mlCode = "", string text = "")
        {
            Button button = new Button();
            button.Name = name;
            button.Tag = commandName;
            button.AutoSize = true;
            button.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            button.FlatStyle = FlatStyle.Flat;
            button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            button.Margin = new Padding(0, 0, 0, 1);
            button.Dock = DockStyle.Fill;
            button.MinimumSize = new System.Drawing.Size(80, 23);
            if (!string.IsNullOrWhiteSpace(text))
            {
                button.Text = text;
            }
            else
            {
                button.Text = Localization.GetString(string.IsNullOrWhiteSpace(mlCode) ? name : mlCode);
            }
            button.UseVisualStyleBackColor = true;
            return button;
        }
        /// <summary>
        /// When addArrow is true, an arrow image is placed unscaled at the right, after the text.
        /// </summary>
        public static ToolStripMenuItem CreatMenuStripItem(string name, string commandName, string mlCode = "", bool addArrow = false, string text = "")
        {
            ToolStripMenuItem menuStripItem = new ToolStripMenuItem();
            menuStripItem.AutoSize = true;
            menuStripItem.Name = name;
            menuStripItem.Size = new System.Drawing.Size(210, 22);
            if (!string.IsNullOrWhiteSpace(text))
            {
                menuStripItem.Text = text;
            }
            else
            {
                menuStripItem.Text = Localization.GetString(string.IsNullOrWhiteSpace(mlCode) ? name : mlCode);
            }
            menuStripItem.Tag = commandName;
            if (addArrow)
            {
                menuStripItem.Image = Properties.Resources.menuArrow;
                menuStripItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                menuStripItem.ImageScaling = ToolStripItemImageScaling.None;
            }
            menuStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            menuStripItem.TextImageRelation = TextImageRelation.TextBeforeImage;
            return menuStripItem;
        }
        /// <summary>
        /// Copies Text and Tag, and renames the item by replacing "menuItem" with "stripMenuItem",
        /// so "menuItemSort" becomes "stripMenuItemSort". The source must have a non-null Tag.
        /// </summary>
        public static ToolStripMenuItem CreatMenuStripItemFromToolStripItem(ToolStripMenuItem menuItem, bool addArrow = false)
        {
            ToolStripMenuItem menuStripItem = new ToolStripMenuItem();
            menuStripItem.AutoSize = true;
            menuStripItem.Name = menuItem.Name.Replace("menuItem", "stripMenuItem");
            menuStripItem.Size = new System.Drawing.Size(210, 22);
            menuStripItem.Text = menuItem.Text;
            menuStripItem.Tag = menuItem.Tag.ToString();
            if (addArrow)
            {
                menuStripItem.Image = Properties.Resources.menuArrow;
                menuStripItem.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
                menuStripItem.ImageScaling = ToolStripItemImageScaling.None;
            }
            menuStripItem.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            menuStripItem.TextImageRelation = TextImageRelation.TextBeforeImage;
            // Child items are copied only when addArrow is true. Each child gets an arrow only if
            // it has its own dropdown items, so arrows mark items with submenus. The foreach casts
            // every dropdown item to ToolStripMenuItem, so such dropdowns may contain only menu
            // items.
            if (addArrow)
            {
                foreach (ToolStripMenuItem item in menuItem.DropDownItems)
                {
                    var newItem = CreatMenuStripItemFromToolStripItem(item, item.DropDownItems is not null && item.DropDownItems.Count > 0 ? true : false);
                    ((ToolStripDropDownItem)menuStripItem).DropDownItems.Add(newItem);
                }
            }
            return menuStripItem;
        }









        /// <summary>
        /// Empty virtual hook attached to the grid's SelectionChanged; overrides typically update
        /// command states from the current selection.
        /// </summary>
        public virtual void dataGridView_SelectionChanged(object sender, EventArgs e)
        { }


        /// <summary>
        /// Sets Enabled on every registered command in the manager.
        /// </summary>
        public void EnableAllCommands(bool enable)
        {
            foreach (KeyValuePair<string, Command> command in _commandManager.Commands.Commands)
            {
                command.Value.Enabled = enable;
            }
        }

        public virtual void HideCommands()
        { }

        /// <summary>
        /// Separators are unhidden before the redundant ones are cleared. Any exception from either
        /// step is swallowed, so tidying the menu never interrupts the caller.
        /// </summary>
        protected void HideRedundantSeparators(ToolStripItemCollection toolStripItemCollection)
        {
            try
            {

                if (toolStripItemCollection is not null && toolStripItemCollection.Count > 0)
                {
                    toolStripItemCollection.UnhideSeparators();
                }
                if (toolStripItemCollection is not null && toolStripItemCollection.Count > 0)
                {
                    toolStripItemCollection.ClearOutMenuStripFromRedundantToolStripSeparators();
                }

            }
            catch { }
        }

        /// <summary>
        /// An unknown command name is ignored.
        /// </summary>
        public void EnableCommand(string commandName, bool enable)
        {
            if (_commandManager.Commands.ContainsKey(commandName))
            {
                _commandManager.Commands[commandName].Enabled = enable;
            }
        }

        /// <summary>
        /// An unknown name is ignored, and any exception raised while setting Visible is swallowed.
        /// </summary>
        protected void SetVisibleCommand(string commandName, bool visible)
        {
            try
            {
                // так будет при использовании одного класса CommandsController для разных usercontrol<UcBidData>
                // для одного случая нужно что-то выключить, для другого - то же самое невозможно
                if (_commandManager.Commands.ContainsKey(commandName))
                {
                    _commandManager.Commands[commandName].Visible = visible;
                }
            }
            catch { }
        }





        /// <summary>
        /// A no-op handler for places that need a delegate but no action.
        /// </summary>
        public virtual void EmptyCommandHandler(object sender, EventArgs e)
        { }
    }
}
