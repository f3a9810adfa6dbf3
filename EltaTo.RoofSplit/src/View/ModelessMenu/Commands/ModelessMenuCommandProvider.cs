/*
 * Assembles the command list for a modeless Revit menu of roof and panel tools. GetCommandProvider
 * creates a fresh provider and registers each tool in turn through AddToolCommandAction. That
 * method adapts a tool entry point, which takes a UIApplication and returns a Result, into the
 * UIDocument action that the inherited AddCommand expects. Separators are added between the
 * registration calls, so the call order fixes both the order of the items and their grouping.
 * Apart from what the base class keeps, the provider declares no state of its own.
 */
using System;
using System.Text;
using System.Windows.Controls;
using Autodesk.Revit.UI;
using EltaTo.CommonControls.Models.Commands;
using EltaTo.RoofSplit.Commands;

using Ac.Mui;

namespace EltaTo.RoofSplit.View.ModelessMenu.Commands
{
    /// <summary>
    /// Entries are stored through the inherited AddCommand and AddSeparator methods; this class
    /// only adds the adapter overloads and the fixed menu layout.
    /// </summary>
    public class ModelessMenuCommandProvider : ActionCommandProvider
    {
        /// <summary>
        /// Construction runs InitCommands, whose body registers nothing, so a new provider is
        /// filled only by later calls such as those in GetCommandProvider.
        /// </summary>
        public ModelessMenuCommandProvider()
        {
            InitCommands();
        }

        private void InitCommands()
        {
           
        }

        /// <summary>
        /// Overload for entries without an icon; it passes null for the image.
        /// </summary>
        public void AddToolCommandAction(Func<Autodesk.Revit.UI.UIApplication, Autodesk.Revit.UI.Result> toolCommandItem, string name, string displayName, string tooltip)
        {
            // Forwarding to the five-argument overload keeps a single place where tool delegates
            // are wrapped, so entries with and without an icon are registered the same way.
            AddToolCommandAction(toolCommandItem, name, displayName, tooltip, null);
        }
        
        /// <summary>
        /// The lambda captures toolCommandItem, so each registered action keeps its own tool even
        /// though every entry goes through this same method; name identifies the entry while
        /// displayName and tooltip are the texts shown.
        /// </summary>
        public void AddToolCommandAction(Func<Autodesk.Revit.UI.UIApplication, Autodesk.Revit.UI.Result> toolCommandItem, string name, string displayName, string tooltip, Image icon)
        {            
            // The tool's Result is discarded, so a failed or cancelled tool does not affect the
            // menu command; only the document's UIApplication reaches the tool.
            AddCommand(name, displayName, tooltip, icon, (UIDocument x) =>
            {
                // Reading Application means a null UIDocument passed to the action would throw
                // NullReferenceException before the tool is reached.
                toolCommandItem(x.Application);
            });
        }

        /// <summary>
        /// Builds a new provider rather than filling this one, so each call yields an independent
        /// menu. Items appear in call order, and the separators group them: roof splitting, panel
        /// splitting settings and segments, layout editing, panel splits, joining, alignment,
        /// layout deletion, creation, and panel deletion.
        /// </summary>
        public ModelessMenuCommandProvider GetCommandProvider()
        {
            // Each tool is passed as a method group, so every Execute must accept a UIApplication
            // and return a Result to match the Func parameter; if one of those signatures changes,
            // this method stops compiling rather than failing at run time.
            ModelessMenuCommandProvider provider = new ModelessMenuCommandProvider();
            // The class name is used both as the command name and as the localization key;
            // renaming a command class changes its lookup key too. The same localized text serves
            // as display name and tooltip.
            provider.AddToolCommandAction(cSplitRoofSettings.Execute, nameof(cSplitRoofSettings), Localization.GetString(nameof(cSplitRoofSettings)), Localization.GetString(nameof(cSplitRoofSettings)));
            provider.AddToolCommandAction(cSplitRoof.Execute, nameof(cSplitRoof), Localization.GetString(nameof(cSplitRoof)), Localization.GetString(nameof(cSplitRoof)));
            provider.AddToolCommandAction(cSplitRoofSide.Execute, nameof(cSplitRoofSide), Localization.GetString(nameof(cSplitRoofSide)), Localization.GetString(nameof(cSplitRoofSide)));
            // The menu holds 24 tools split by 8 separators into 9 groups. A new tool's group is
            // decided only by where its call is placed relative to these AddSeparator calls.
            provider.AddSeparator();
            provider.AddToolCommandAction(cSplitPanelSettings.Execute, nameof(cSplitPanelSettings), Localization.GetString(nameof(cSplitPanelSettings)), Localization.GetString(nameof(cSplitPanelSettings)));
            provider.AddToolCommandAction(cSplitRoofBySegments.Execute, nameof(cSplitRoofBySegments), Localization.GetString(nameof(cSplitRoofBySegments)), Localization.GetString(nameof(cSplitRoofBySegments)));
            provider.AddToolCommandAction(cSplitRoofFaceBySegments.Execute, nameof(cSplitRoofFaceBySegments), Localization.GetString(nameof(cSplitRoofFaceBySegments)), Localization.GetString(nameof(cSplitRoofFaceBySegments)));
            provider.AddSeparator();
            // This entry stands alone, with a separator directly before and after it, so it forms
            // a one-item group.
            provider.AddToolCommandAction(cModifyRoofSidePanelsLayout.Execute, nameof(cModifyRoofSidePanelsLayout), Localization.GetString(nameof(cModifyRoofSidePanelsLayout)), Localization.GetString(nameof(cModifyRoofSidePanelsLayout)));
            provider.AddSeparator();
            // Seven panel-split variants follow in one group; their order here is the order the
            // menu lists them.
            provider.AddToolCommandAction(cSplitPanelToPanels.Execute, nameof(cSplitPanelToPanels), Localization.GetString(nameof(cSplitPanelToPanels)), Localization.GetString(nameof(cSplitPanelToPanels)));
            provider.AddToolCommandAction(cSplitPanelByMiddle.Execute, nameof(cSplitPanelByMiddle), Localization.GetString(nameof(cSplitPanelByMiddle)), Localization.GetString(nameof(cSplitPanelByMiddle)));
            provider.AddToolCommandAction(cSplitPanelByMaximalSpacing.Execute, nameof(cSplitPanelByMaximalSpacing), Localization.GetString(nameof(cSplitPanelByMaximalSpacing)), Localization.GetString(nameof(cSplitPanelByMaximalSpacing)));
            provider.AddToolCommandAction(cSplitPanelByArrayFromMiddle.Execute, nameof(cSplitPanelByArrayFromMiddle), Localization.GetString(nameof(cSplitPanelByArrayFromMiddle)), Localization.GetString(nameof(cSplitPanelByArrayFromMiddle)));
            provider.AddToolCommandAction(cSplitPanelByMiddleAndArray.Execute, nameof(cSplitPanelByMiddleAndArray), Localization.GetString(nameof(cSplitPanelByMiddleAndArray)), Localization.GetString(nameof(cSplitPanelByMiddleAndArray)));
            provider.AddToolCommandAction(cSplitPanelByFirstToSecond.Execute, nameof(cSplitPanelByFirstToSecond), Localization.GetString(nameof(cSplitPanelByFirstToSecond)), Localization.GetString(nameof(cSplitPanelByFirstToSecond)));
            provider.AddToolCommandAction(cSplitPanelFromBothEnds.Execute, nameof(cSplitPanelFromBothEnds), Localization.GetString(nameof(cSplitPanelFromBothEnds)), Localization.GetString(nameof(cSplitPanelFromBothEnds)));
            provider.AddSeparator();
            // Like the layout entry above, joining is a one-item group between two separators.
            provider.AddToolCommandAction(cJoinPanels.Execute, nameof(cJoinPanels), Localization.GetString(nameof(cJoinPanels)), Localization.GetString(nameof(cJoinPanels)));
            provider.AddSeparator();
            provider.AddToolCommandAction(cAllignSplitByOne.Execute, nameof(cAllignSplitByOne), Localization.GetString(nameof(cAllignSplitByOne)), Localization.GetString(nameof(cAllignSplitByOne)));
            provider.AddToolCommandAction(cAllignSplitsByTwo.Execute, nameof(cAllignSplitsByTwo), Localization.GetString(nameof(cAllignSplitsByTwo)), Localization.GetString(nameof(cAllignSplitsByTwo)));
            provider.AddSeparator();
            provider.AddToolCommandAction(cDeleteLayoutFromSide.Execute, nameof(cDeleteLayoutFromSide), Localization.GetString(nameof(cDeleteLayoutFromSide)), Localization.GetString(nameof(cDeleteLayoutFromSide)));
            provider.AddToolCommandAction(cDeleteLayoutFromRoof.Execute, nameof(cDeleteLayoutFromRoof), Localization.GetString(nameof(cDeleteLayoutFromRoof)), Localization.GetString(nameof(cDeleteLayoutFromRoof)));
            provider.AddSeparator();
            // The creation group is kept apart from the deletion group below, so the two
            // delete-all entries close the menu.
            provider.AddToolCommandAction(cCreateRoofFromPanel.Execute, nameof(cCreateRoofFromPanel), Localization.GetString(nameof(cCreateRoofFromPanel)), Localization.GetString(nameof(cCreateRoofFromPanel)));
            provider.AddToolCommandAction(cCreateAllSidePanels.Execute, nameof(cCreateAllSidePanels), Localization.GetString(nameof(cCreateAllSidePanels)), Localization.GetString(nameof(cCreateAllSidePanels)));
            provider.AddToolCommandAction(cCreateAllRoofPanels.Execute, nameof(cCreateAllRoofPanels), Localization.GetString(nameof(cCreateAllRoofPanels)), Localization.GetString(nameof(cCreateAllRoofPanels)));
            provider.AddSeparator();
            provider.AddToolCommandAction(cDeleteAllSidePanels.Execute, nameof(cDeleteAllSidePanels), Localization.GetString(nameof(cDeleteAllSidePanels)), Localization.GetString(nameof(cDeleteAllSidePanels)));
            provider.AddToolCommandAction(cDeleteAllRoofPanels.Execute, nameof(cDeleteAllRoofPanels), Localization.GetString(nameof(cDeleteAllRoofPanels)), Localization.GetString(nameof(cDeleteAllRoofPanels)));

            // Nothing is cached between calls, so each call rebuilds the whole list and calls
            // Localization.GetString again for every entry.
            return provider;
        }
    }
}
