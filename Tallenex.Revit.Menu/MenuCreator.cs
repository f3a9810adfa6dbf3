using System.Linq;
using Autodesk.Revit.UI;

namespace Tallenex.Revit.Menu
{
    /// <summary>
    /// Makes an add-in's panel on the host's ribbon.
    /// </summary>
    public static class MenuCreator
    {
        /// <summary>
        /// Puts the panel on the named tab, making the tab when no add-in has made it yet; without
        /// a tab name the panel goes on the host's Add-Ins tab. A panel of the same id already on
        /// the tab is taken again, so several add-ins of one product share it.
        /// </summary>
        public static void Create(UIControlledApplication application, Panel panel, string tabName)
        {
            if (string.IsNullOrWhiteSpace(tabName))
            {
                tabName = UIControlledApplication.AddInsTabName;
            }
            else
            {
                try
                {
                    application.CreateRibbonTab(tabName);
                }
                catch (Autodesk.Revit.Exceptions.ArgumentException)
                {
                    // the tab is there already
                }
            }

            panel.CreatedPanel = application.GetRibbonPanels(tabName).FirstOrDefault(p => p.Name == panel.Id)
                                 ?? application.CreateRibbonPanel(tabName, panel.Id);
            panel.CreatedPanel.Title = panel.Name;
        }
    }
}
