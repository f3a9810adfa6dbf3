// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonItem, an item a ribbon panel shows.
namespace Autodesk.Revit.UI
{
    public class RibbonItem
    {
        internal RibbonItem(RibbonItemData itemData)
        {
            Name = itemData.Name;
            ItemText = itemData.Text;
        }

        public string Name { get; }

        public string ItemText { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        /// <summary>The item a panel makes from the data: a pulldown for pulldown data, a push button for push-button data.</summary>
        internal static RibbonItem Create(RibbonItemData itemData)
        {
            if (itemData is PulldownButtonData pulldownButtonData)
                return new PulldownButton(pulldownButtonData);
            if (itemData is PushButtonData pushButtonData)
                return new PushButton(pushButtonData);
            return new RibbonItem(itemData);
        }
    }
}
