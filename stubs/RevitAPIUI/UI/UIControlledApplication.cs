// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.UIControlledApplication, what an add-in gets at start-up.
// It records the ribbon tabs and panels the add-ins create, for the host to show.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.UI
{
    public class UIControlledApplication
    {
        /// <summary>The tab that panels made without a tab name go to.</summary>
        public const string AddInsTabName = "Add-Ins";

        private readonly List<KeyValuePair<string, List<RibbonPanel>>> _tabs = new List<KeyValuePair<string, List<RibbonPanel>>>();

        public UIControlledApplication()
            : this(new ControlledApplication())
        {
        }

        public UIControlledApplication(ControlledApplication controlledApplication)
        {
            ControlledApplication = controlledApplication;
        }

        public ControlledApplication ControlledApplication { get; }

        public void CreateRibbonTab(string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName) || Panels(tabName) != null)
                throw new Exceptions.ArgumentException("The tab name is empty or a tab of that name already exists.");
            _tabs.Add(new KeyValuePair<string, List<RibbonPanel>>(tabName, new List<RibbonPanel>()));
        }

        public RibbonPanel CreateRibbonPanel(string panelName)
        {
            if (Panels(AddInsTabName) == null)
                _tabs.Insert(0, new KeyValuePair<string, List<RibbonPanel>>(AddInsTabName, new List<RibbonPanel>()));
            return CreateRibbonPanel(AddInsTabName, panelName);
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            List<RibbonPanel> panels = Panels(tabName) ?? throw new Exceptions.ArgumentException("No tab named " + tabName + ".");
            if (string.IsNullOrWhiteSpace(panelName) || panels.Any(p => p.Name == panelName))
                throw new Exceptions.ArgumentException("The panel name is empty or a panel of that name already exists.");
            var panel = new RibbonPanel(panelName);
            panels.Add(panel);
            return panel;
        }

        public List<RibbonPanel> GetRibbonPanels() => GetRibbonPanels(AddInsTabName);

        public List<RibbonPanel> GetRibbonPanels(string tabName) =>
            new List<RibbonPanel>(Panels(tabName) ?? throw new Exceptions.ArgumentException("No tab named " + tabName + "."));

        /// <summary>The tabs made so far, in the order they were made (the Add-Ins tab first once it has a panel).</summary>
        public IList<string> GetRibbonTabNames() => _tabs.Select(t => t.Key).ToList();

        private List<RibbonPanel> Panels(string tabName) => _tabs.FirstOrDefault(t => t.Key == tabName).Value;
    }
}
