using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingDimensioning.Common.Executors;
using EltaTo.Wpf.Controls.CustomControls.ToolTips;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Assembly.MainAssembly.MainAndSecondarySelection.Commands
{
    /// <summary>
    /// The commands of one floating menu, in the order they are added. A separator starts a new
    /// group, so the menu shows the commands added between two separators together.
    /// </summary>
    public class FramingAssembliesCommandProvider : IProvider<IEnumerable<TaskAction>>
    {
        private readonly List<TaskAction> _commands = new List<TaskAction>();
        private int _group;

        /// <summary>
        /// What the last isolate hid, so that the unhide entry of any menu shows it again.
        /// </summary>
        private static ElementVisibilityControler _isolated;

        /// <summary>
        /// When false, the floating menus already open are closed when this one is shown, so it is
        /// the only one on screen.
        /// </summary>
        public bool ShowOtherMenus { get; set; } = true;

        /// <summary>
        /// The command runs the tool of the given name; the caption is the entry's text and the
        /// tooltip its longer description.
        /// </summary>
        public void AddToolCommandAction(Func<UIApplication, Result> command, string name, string caption, string tooltip)
        {
            _commands.Add(new TaskAction(uiApp => command(uiApp), caption, _group.ToString(),
                                         new CustomTooltip(caption, tooltip)));
        }

        /// <summary>
        /// Two separators in a row make no empty group: the next command opens the group either way.
        /// </summary>
        public void AddSeparator()
        {
            if (_commands.Count > 0 && _commands[_commands.Count - 1].Group == _group.ToString())
            {
                _group++;
            }
        }

        /// <summary>
        /// The two entries that isolate the selected assemblies in the active view (every other
        /// element hidden) and show the hidden elements again.
        /// </summary>
        public void AddIsolateFrameHostCommands()
        {
            AddToolCommandAction(IsolateSelectedAssemblies, "cIsolateSelectedAssemblies",
                                 Localization.GetString("cIsolateSelectedAssemblies"),
                                 Localization.GetString("cIsolateSelectedAssembliesTooltip"));
            AddToolCommandAction(UnhideAssemblies, "cUnhideAssemblies",
                                 Localization.GetString("cUnhideAssemblies"),
                                 Localization.GetString("cUnhideAssembliesTooltip"));
        }

        /// <summary>
        /// An assembly keeps its members shown with it. Nothing selected cancels, hiding nothing.
        /// </summary>
        private static Result IsolateSelectedAssemblies(UIApplication uiApp)
        {
            var uiDoc = uiApp.ActiveUIDocument;
            var elements = new List<Element>();
            foreach (var element in uiDoc.Selection.GetElementIds().Select(uiDoc.Document.GetElement))
            {
                elements.Add(element);
                if (element is AssemblyInstance assembly)
                {
                    elements.AddRange(assembly.GetMemberIds().Select(uiDoc.Document.GetElement));
                }
            }

            if (elements.Count == 0)
            {
                return Result.Cancelled;
            }

            _isolated?.UnhideHiddenElements();
            _isolated = new ElementVisibilityControler(uiDoc);
            _isolated.IsolateElements(elements);
            return Result.Succeeded;
        }

        private static Result UnhideAssemblies(UIApplication uiApp)
        {
            _isolated?.UnhideHiddenElements();
            _isolated = null;
            return Result.Succeeded;
        }

        public IEnumerable<TaskAction> Provide()
        {
            return _commands;
        }
    }
}
