// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonItemData, what a ribbon item is made from.
namespace Autodesk.Revit.UI
{
    public class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; set; }

        public string Text { get; set; }
    }
}
