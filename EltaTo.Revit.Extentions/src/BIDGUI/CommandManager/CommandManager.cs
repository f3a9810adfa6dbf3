/*
 * Keeps a list of commands and a table of executors keyed by a control's runtime type name, and
 * ties WinForms menu items to commands by their Tag text. Each match is added to the command's
 * UIInstances, and that collection's insert hook asks GetExecutor for the item's executor and
 * notifies it. So an executor for each menu item type must be registered before the assign methods
 * run. Static helpers build menu items, copy item trees with an arrow image, and add items and
 * numbered separators to a MenuStrip in a given order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EltaTo.BimTreeCore;
using EltaTo.Revit.Extentions.Properties;

using EltaTo.Utilities;
using Ac.Mui;

namespace EltaTo.Revit.Extentions.BIDGUI.CommandManager
{
    public class CommandManager
    {
        /// <summary>
        /// Maps a type name, as given by Type.ToString() (for example
        /// "System.Windows.Forms.ToolStripMenuItem"), to its CommandExecutor; AddExecutor fills it
        /// and GetExecutor reads it.
        /// </summary>
        private         Hashtable _commandExecutors;

        private         CommandList _commands;

        public          Hashtable CommandExecutors
        {
            get => this._commandExecutors;
            set => this._commandExecutors = value;
        }

        public          CommandList Commands
        {
            get => this._commands;
            set => this._commands = value;
        }

        public              CommandManager()
        {
            this._commands = new CommandList(this);
            this._commandExecutors = new Hashtable();
        }

        public      void        AddExecutor(object uiControl,  CommandExecutor uiControlTypeCommandExecutor)
        {
            // The key is the runtime type's full name, so a subclass of a control needs its own
            // entry; base types are not searched.
            this.AddExecutor(uiControl.GetType().ToString(), uiControlTypeCommandExecutor);
        }

        public      void        AddExecutor(string uiControlTypeName, CommandExecutor uiControlTypeCommandExecutor)
        {
            try
            {
                // The first registration for a type name wins: a later executor for the same name
                // is ignored, not swapped in, and any exception from the table is swallowed.
                if (!this._commandExecutors.ContainsKey(uiControlTypeName))
                {
                    this._commandExecutors.Add(uiControlTypeName, uiControlTypeCommandExecutor);
                }
            }
            catch
            {

            }
        }

        public      CommandExecutor     GetExecutor( object         uiControl)
        {
            return  this.GetExecutor( uiControl.GetType().ToString());
        }

        public      CommandExecutor     GetExecutor( string         uiControlTypeName)
        {
            CommandExecutor             r = null;
            
            // Yields null when nothing is registered under the name, or when the stored value is
            // not a CommandExecutor.
            if (this._commandExecutors.ContainsKey(key: uiControlTypeName))
            {
                r = this._commandExecutors[key: uiControlTypeName] as CommandExecutor;
            }

            return r;
        }

        public      void            AddCommands(List<Command> splitCommands)
        {
            // A null or empty list adds nothing; otherwise each command goes through Commands.Add
            // in list order.
            if(!CollectionUtils.IsNullOrEmptyIList(splitCommands))
                splitCommands.ForEach(x => this.Commands.Add(x));
        }
        public      void            AssignMenuStripItemInstancesToCommandUiInstances(Dictionary<string, ToolStripMenuItem> menuItems)
        {
            if (menuItems!=null && menuItems.Count > 0)
            {
                foreach (KeyValuePair<string, ToolStripMenuItem> item in menuItems)
                {
                  
                    if (item.Value != null && item.Value is ToolStripMenuItem)
                    {
                        // The item's Tag text is the command key, so every visited item needs a
                        // Tag, as CreateToolStripMenuItem sets.
                        if (Commands.ContainsKey(item.Value.Tag.ToString()))
                        {
                            Commands[item.Value.Tag.ToString()].UIInstances.Add(item.Value);
                        }

                        if (item.Value is ToolStripMenuItem)
                        {
                            ToolStripMenuItem menuStripItemNow = item.Value as ToolStripMenuItem;
                            if (menuStripItemNow != null && menuStripItemNow.DropDownItems != null && menuStripItemNow.DropDownItems.Count > 0)
                            {
                                // Recursion into submenus attaches nested items at any depth, not
                                // only the top-level entries of the dictionary.
                                AssignMenuStripItemInstancesToCommandUiInstances(menuStripItemNow.DropDownItems);
                            }
                        }
                    }
                }
            }
        }

        private     void            AssignMenuStripItemInstancesToCommandUiInstances(ToolStripItemCollection toolStripItemCollection )
        {
            if (toolStripItemCollection != null && toolStripItemCollection.Count > 0)
            {
                foreach (ToolStripItem item in toolStripItemCollection )
                {
                    // Every item in the collection is matched by its Tag text, whatever its kind;
                    // only ToolStripMenuItem children are descended into.
                    if (Commands.ContainsKey(item.Tag.ToString()))
                    {
                        Commands[item.Tag.ToString()].UIInstances.Add(item);
                    }

                    if (item is ToolStripMenuItem)
                    {
                        ToolStripMenuItem menuStripItemNow = item as ToolStripMenuItem;
                        if (menuStripItemNow != null && menuStripItemNow.DropDownItems != null && menuStripItemNow.DropDownItems.Count > 0)
                        {
                            AssignMenuStripItemInstancesToCommandUiInstances(menuStripItemNow.DropDownItems);
                        }
                    }
                
                }
            }
        }
        public      void                   InsertMenuStripItemsToMenuStripControl(List<string> commandsOrder, System.Windows.Forms.MenuStrip menuStrip, Dictionary<string, ToolStripMenuItem> menuStripItems)
        {
            // One counter serves the whole call, so separators are named toolStripSeparator1,
            // toolStripSeparator2 and so on.
            int toolStripSeparatorsCount = 0;
            
            if (menuStrip != null && menuStripItems != null && menuStripItems.Count > 0)
            {
                // Items follow the commandsOrder sequence; blank names and names missing from the
                // dictionary are skipped, and the separator marker inserts a fresh separator each
                // time it appears.
                foreach (var commandName in commandsOrder)
                {
                    if (!string.IsNullOrWhiteSpace(commandName))
                    {
                        //Separator !!!
                        if (commandName == BimTreeCore.GlobalConstants.menuItem_Separator)
                        {
                            menuStrip.Items.Add(this.CreateToolStripSeparator(ref toolStripSeparatorsCount));
                        }
                        else if (menuStripItems.ContainsKey(commandName))
                        {
                            menuStrip.Items.Add(menuStripItems[commandName]);
                        }

                    }
                }
            }
        }
        public  static          ToolStripMenuItem            CreateToolStripMenuItem(string name, string commandName, string mlCode = "", string text="")
        {
            ToolStripMenuItem       r = new ToolStripMenuItem();
            r.AutoSize = true;
            r.Name = name;
            r.Tag = commandName;
            r.Size = new System.Drawing.Size(210, 22);

            if (!string.IsNullOrWhiteSpace(text))
            {
                r.Text = text;
            }
            else
            {
                // Text precedence: explicit text, else the localized string for mlCode, else the
                // localized string for name; with name "menuItemOpen" and no mlCode, the lookup
                // key is "menuItemOpen".
                r.Text = Ac.Mui.Localization.GetString(!string.IsNullOrWhiteSpace(value: mlCode) ? mlCode : name);
            }

            r.TextAlign = ContentAlignment.MiddleLeft;
            return r;
        }

        public  static          ToolStripMenuItem           CreatMenuStripItemFromToolStripItem(ToolStripMenuItem menuItem, bool addArrow= false)
        {
            ToolStripMenuItem               r = new ToolStripMenuItem();
            r.AutoSize = true;
            // Only the first naming pattern changes, e.g. "menuItemExport" becomes
            // "stripMenuItemExport"; the Tag text is copied so the copy matches the same command.
            r.Name = menuItem.Name.Replace("menuItem", "stripMenuItem");
            r.Size = new System.Drawing.Size(210, 22);
            r.Text = menuItem.Text;
            r.Tag = menuItem.Tag.ToString();

            if (addArrow)
            {
                r.Image = EltaTo.Revit.Extentions.Properties.Resources.menuArrow;
                r.ImageAlign = ContentAlignment.MiddleRight;
                r.ImageScaling = ToolStripItemImageScaling.None;
            }

            r.TextAlign = ContentAlignment.MiddleLeft;
            r.TextImageRelation = TextImageRelation.TextBeforeImage;

            // Children are copied only when addArrow is true, and each child gets an arrow only if
            // it has children of its own; every drop-down entry is cast to ToolStripMenuItem.
            if(addArrow)
                foreach(ToolStripMenuItem menuItemNow in menuItem.DropDownItems)
                {
                    ToolStripMenuItem   addedItem = CreatMenuStripItemFromToolStripItem(menuItemNow, menuItemNow.DropDownItems != null && menuItemNow.DropDownItems.Count>0);
                    r.DropDownItems.Add(addedItem);
                }

            return      r;
        }
        public          ToolStripSeparator      CreateToolStripSeparator( ref int toolStripSeparatorsCount)
        {
            toolStripSeparatorsCount += 1;
            ToolStripSeparator r = new ToolStripSeparator();
            // The counter rises before naming, so the first separator is "toolStripSeparator1";
            // the ref lets the caller's count carry on to the next one.
            r.Name = string.Concat( new object[] { "toolStripSeparator", toolStripSeparatorsCount});
            r.Size = new Size(207, 6);
            return r;
        }
   
    }
}
