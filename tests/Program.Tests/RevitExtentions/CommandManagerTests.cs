/*
 * Tests of the command manager's WinForms menu handling: building a menu strip from an ordered
 * list of item names, disabling and hiding a menu that has a submenu, unbinding and rebinding a
 * menu item from a command, and copying a menu item. Each test builds its own controls and its own
 * manager, so the tests share no state.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EltaTo.BimTreeCore;
using EltaTo.Revit.Extentions.BIDGUI.CommandManager;
using Xunit;

namespace Program.Tests.RevitExtentions
{
    public class CommandManagerTests
    {
        [Fact]
        public void MenuItemsGoIntoTheMenuInTheCommandOrderWithNumberedSeparators()
        {
            // Items are keyed by name, and the order list below refers to them by these keys.
            var items = new Dictionary<string, ToolStripMenuItem>
            {
                ["menuItemSort"] = new ToolStripMenuItem { Name = "menuItemSort" },
                ["menuItemCopy"] = new ToolStripMenuItem { Name = "menuItemCopy" },
                ["menuItemDelete"] = new ToolStripMenuItem { Name = "menuItemDelete" },
            };
            // The order mixes known names with two separators, an empty string and a name missing
            // from the dictionary. The expected result shows that the empty string and the unknown
            // name add nothing, and that each separator becomes a ToolStripSeparator numbered from
            // 1.
            var order = new List<string>
            {
                "menuItemCopy", GlobalConstants.menuItem_Separator, "", "menuItemUnknown",
                "menuItemSort", GlobalConstants.menuItem_Separator, "menuItemDelete",
            };

            // Disposing the MenuStrip also disposes the items added to it.
            using (var menu = new MenuStrip())
            {
                new CommandManager().InsertMenuStripItemsToMenuStripControl(order, menu, items);

                // This is the order list with "" and "menuItemUnknown" dropped, and with the
                // separators named toolStripSeparator1 and toolStripSeparator2 in turn.
                Assert.Equal(
                    new[] { "menuItemCopy", "toolStripSeparator1", "menuItemSort", "toolStripSeparator2", "menuItemDelete" },
                    menu.Items.Cast<ToolStripItem>().Select(i => i.Name));
            }
        }

        [Fact]
        public void AMenuWhoseSubmenuHoldsASeparatorIsDisabledAndHiddenWithItsItems()
        {
            var menu = new ToolStripMenuItem { Name = "menuItemView" };
            var first = new ToolStripMenuItem { Name = "menuItemFirst" };
            var last = new ToolStripMenuItem { Name = "menuItemLast" };
            // The separator sits between the two items, and the asserts expect both items to be
            // reached past it.
            menu.DropDownItems.AddRange(new ToolStripItem[] { first, new ToolStripSeparator(), last });
            var executor = new ToolStripMenuItemCommandExecutor();

            executor.Enable(menu, false);
            executor.SetVisible(menu, false);

            // Available is checked rather than Visible, because a ToolStripItem's Visible also
            // reads false whenever its parent is not shown. Available gives the item's own
            // setting.
            Assert.Equal(new[] { false, false, false }, new[] { menu.Enabled, first.Enabled, last.Enabled });
            Assert.Equal(new[] { false, false }, new[] { first.Available, last.Available });
        }

        [Fact]
        public void ARemovedMenuItemNoLongerRunsItsCommandAndCanBeBoundAgain()
        {
            var manager = new CommandManager();
            // The executor is registered under the full type name that typeof(...).ToString()
            // returns.
            manager.AddExecutor(typeof(ToolStripMenuItem).ToString(), new ToolStripMenuItemCommandExecutor());
            int runs = 0;
            var command = new Command("save", (sender, e) => runs++);
            manager.Commands.Add(command);
            // The Tag holds the command's name, "save".
            var item = new ToolStripMenuItem { Name = "menuItemSave", Tag = "save" };
            command.UIInstances.Add(item);

            // Removing the item between the two clicks must detach it, and adding it back must
            // attach it exactly once. Otherwise runs would be 2 or 0 instead of 1.
            command.UIInstances.Remove(item);
            item.PerformClick();
            command.UIInstances.Add(item);
            item.PerformClick();

            Assert.Equal(1, runs);
        }

        [Fact]
        public void ACopiedMenuItemIsRenamedAndLeavesItsSubmenuWithoutTheArrow()
        {
            var source = new ToolStripMenuItem { Name = "menuItemSave", Text = "Save", Tag = "save" };
            source.DropDownItems.Add(new ToolStripMenuItem { Name = "menuItemSaveAs", Text = "Save as", Tag = "saveAs" });

            // The method is static and takes the source item as it stands.
            var plain = CommandManager.CreatMenuStripItemFromToolStripItem(source);

            // The name "menuItemSave" comes back as "stripMenuItemSave", while the text and the
            // tag are copied unchanged.
            Assert.Equal(("stripMenuItemSave", "Save", "save"), (plain.Name, plain.Text, (string)plain.Tag));
            // With no DropDownItems, WinForms draws no submenu arrow for the copy.
            Assert.Empty(plain.DropDownItems);
        }
    }
}
