// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonPanel, a panel of a ribbon tab that keeps the items
// added to it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        internal RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            if (itemData == null || string.IsNullOrEmpty(itemData.Name) || _items.Any(i => i.Name == itemData.Name))
                throw new Exceptions.ArgumentException("The item has no name or an item of that name is already on the panel.");
            RibbonItem item = RibbonItem.Create(itemData);
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) =>
            new List<RibbonItem> { AddItem(item1), AddItem(item2) };

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) =>
            new List<RibbonItem> { AddItem(item1), AddItem(item2), AddItem(item3) };

        public void AddSeparator()
        {
        }

        public void AddSlideOut()
        {
        }

        public IList<RibbonItem> GetItems() => new List<RibbonItem>(_items);
    }
}
