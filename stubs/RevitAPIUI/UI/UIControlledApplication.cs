// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIControlledApplication, what an add-in gets at start-up; it records the ribbon tabs, panels and buttons the add-in creates.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>The host's own tab that panels go to when no tab is named.</summary>
        public const string AddInsTabName = "Add-Ins";

        private readonly Dictionary<string, List<RibbonPanel>> _tabs = new Dictionary<string, List<RibbonPanel>>();
        private readonly List<string> _tabOrder = new List<string>();

        public UIControlledApplication()
            : this(new ControlledApplication())
        {
        }

        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
            _tabs[AddInsTabName] = new List<RibbonPanel>();
            _tabOrder.Add(AddInsTabName);
        }

        /// <summary>The same ribbon as another add-in sees it at start-up: the host makes one for each add-in it starts.</summary>
        public UIControlledApplication(UIControlledApplication ribbon, AddInId activeAddInId)
            : this(ribbon.ControlledApplication)
        {
            _tabs = ribbon._tabs;
            _tabOrder = ribbon._tabOrder;
            ActiveAddInId = activeAddInId;
        }

        public ControlledApplication ControlledApplication { get; }

        public AddInId ActiveAddInId { get; } = new AddInId(Guid.Empty);

        /// <summary>Tab names in the order they were created, the host's Add-Ins tab first.</summary>
        public IList<string> TabNames => _tabOrder.ToList();

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName) || _tabs.ContainsKey(tabName))
                throw new Exceptions.ArgumentException("The tab name is empty or already used: " + tabName);
            _tabs[tabName] = new List<RibbonPanel>();
            _tabOrder.Add(tabName);
        }

        public RibbonPanel CreateRibbonPanel(string panelName) => CreateRibbonPanel(AddInsTabName, panelName);

        public RibbonPanel CreateRibbonPanel(Tab tab, string panelName) => CreateRibbonPanel(AddInsTabName, panelName);

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            if (!_tabs.TryGetValue(tabName, out List<RibbonPanel> panels))
                throw new Exceptions.ArgumentException("No tab is named " + tabName + ".");
            if (panels.Any(p => p.Name == panelName))
                throw new Exceptions.ArgumentException("The tab already has a panel named " + panelName + ".");
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(Tab tab) => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) =>
            _tabs.TryGetValue(tabName, out List<RibbonPanel> panels) ? panels.ToList() : throw new Exceptions.ArgumentException("No tab is named " + tabName + ".");

        public void RegisterDockablePane(DockablePaneId id, string title, IDockablePaneProvider provider)
        {
        }
    }
}
