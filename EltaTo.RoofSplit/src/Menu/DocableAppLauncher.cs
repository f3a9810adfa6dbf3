/*
 * Describes a dockable menu of three groups: one holding the floating menu, one holding the create
 * commands for side and roof panels, and one holding the matching delete commands. Each item ties
 * a command class's full type name to this assembly's file path and carries a localized label and
 * tooltip. The UI language is set before any text is read, so every string comes out in that
 * language.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using Ac.AppApi.Controllers;
using Ac.AppApi.Controllers.Interfaces;
using Ac.AppApi.Models.Menu;
using Ac.Mui;
using Autodesk.Revit.UI;
using EltaTo.RoofSplit;
using EltaTo.RoofSplit.Commands;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Survey;

namespace EltaTo.RoofSplit.Menu
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets this launcher be called from another application
    /// domain through a proxy, while the instance itself stays in its own domain.
    /// </summary>
    [Serializable]
    public class DocableAppLauncher : MarshalByRefObject, IDocableMenuCreator
    {
        public DocableMenu CreateDocableAplicationMenus(UIApplication uiApp)
        {
            // This must come first because every label and tooltip below is read through
            // Localization.GetString, which uses the language set here.
            Ac.Mui.Localization.Language = ConfigAppDomain.GetDesiredLanguage("en");

            // Every item gets this path, so each command named by a full type name is looked up in
            // this same assembly.
            var executingAssemblyPath = Assembly.GetExecutingAssembly().Location;
            var dockableMenu = new DocableMenu();

            // The command type's full name is passed twice, as the first and last arguments, with
            // the localized label and assembly path between them; the other four items follow the
            // same pattern.
            var dockableCFloatingMenu = new DockableMenuItem(typeof(cFloatingMenu).FullName,
                Ac.Mui.Localization.GetString("cFloatingMenu"), executingAssemblyPath,
                typeof(cFloatingMenu).FullName);
            dockableCFloatingMenu.ToolTip = Ac.Mui.Localization.GetString("cFloatingMenuTooltip");

            var groupPanelLayoutPlanningGroup = new DocableMenuGroup();
            groupPanelLayoutPlanningGroup.Definition.Text = Ac.Mui.Localization.GetString("dockableMenuGroupPanelLayoutPlanning");
            groupPanelLayoutPlanningGroup.MenuItems.Add(dockableCFloatingMenu);

            // MenuGroups receives the groups in the order they are added: layout planning first,
            // then create, then delete.
            dockableMenu.MenuGroups.Add(groupPanelLayoutPlanningGroup);

            var dockableCreateAllSidePanels = new DockableMenuItem(typeof(cCreateAllSidePanels).FullName,
                Ac.Mui.Localization.GetString("cCreateAllSidePanels"), executingAssemblyPath,
                typeof(cCreateAllSidePanels).FullName);
            dockableCreateAllSidePanels.ToolTip = Ac.Mui.Localization.GetString("cCreateAllSidePanelsTooltip");

            var dockableCreateAllRoofPanels = new DockableMenuItem(typeof(cCreateAllRoofPanels).FullName,
                Ac.Mui.Localization.GetString("cCreateAllRoofPanels"), executingAssemblyPath,
                typeof(cCreateAllRoofPanels).FullName);
            dockableCreateAllRoofPanels.ToolTip = Ac.Mui.Localization.GetString("cCreateAllRoofPanelsTooltip");

            var groupCreateGroup = new DocableMenuGroup();
            groupCreateGroup.Definition.Text = Ac.Mui.Localization.GetString("dockableMenuCreate");
            // The create group lists side panels before roof panels, and the delete group below
            // keeps that same order.
            groupCreateGroup.MenuItems.Add(dockableCreateAllSidePanels);
            groupCreateGroup.MenuItems.Add(dockableCreateAllRoofPanels);

            dockableMenu.MenuGroups.Add(groupCreateGroup);

            var dockableDeleteAllSidePanels = new DockableMenuItem(typeof(cDeleteAllSidePanels).FullName,
                Ac.Mui.Localization.GetString("cDeleteAllSidePanels"), executingAssemblyPath,
                typeof(cDeleteAllSidePanels).FullName);
            dockableDeleteAllSidePanels.ToolTip = Ac.Mui.Localization.GetString("cDeleteAllSidePanelsTooltip");

            var dockableDeleteAllRoofPanels = new DockableMenuItem(typeof(cDeleteAllRoofPanels).FullName,
                Ac.Mui.Localization.GetString("cDeleteAllRoofPanels"), executingAssemblyPath,
                typeof(cDeleteAllRoofPanels).FullName);
            dockableDeleteAllRoofPanels.ToolTip = Ac.Mui.Localization.GetString("cDeleteAllRoofPanelsTooltip");

            var groupDeleteGroup = new DocableMenuGroup();
            groupDeleteGroup.Definition.Text = Ac.Mui.Localization.GetString("dockableMenuDelete");
            groupDeleteGroup.MenuItems.Add(dockableDeleteAllSidePanels);
            groupDeleteGroup.MenuItems.Add(dockableDeleteAllRoofPanels);

            dockableMenu.MenuGroups.Add(groupDeleteGroup);
            // The finished menu holds three groups and five items in total, each with a localized
            // tooltip.
            return dockableMenu;
        }
    }
}
