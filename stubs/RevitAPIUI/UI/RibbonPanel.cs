// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonPanel, a panel on a ribbon tab; it keeps the items added to it.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.UI
{
    public class RibbonPanel
    {
        private readonly List<RibbonItem> _items = new List<RibbonItem>();

        public RibbonPanel(string name)
        {
            Name = name;
            Title = name;
        }

        public string Name { get; set; }

        public string Title { get; set; }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        /// <summary>Items from this index on stand in the slide-out; -1 when the panel has none.</summary>
        public int SlideOutIndex { get; private set; } = -1;

        /// <summary>Separator positions: a separator stands before the item of that index.</summary>
        public IList<int> Separators { get; } = new List<int>();

        public RibbonItem AddItem(RibbonItemData itemData)
        {
            RibbonItem item = RibbonItem.Create(itemData);
            _items.Add(item);
            return item;
        }

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2) => AddStacked(new[] { item1, item2 });

        public IList<RibbonItem> AddStackedItems(RibbonItemData item1, RibbonItemData item2, RibbonItemData item3) => AddStacked(new[] { item1, item2, item3 });

        public void AddSeparator() => Separators.Add(_items.Count);

        public void AddSlideOut() => SlideOutIndex = _items.Count;

        public IList<RibbonItem> GetItems() => _items.ToList();

        private IList<RibbonItem> AddStacked(IEnumerable<RibbonItemData> data)
        {
            List<RibbonItem> items = data.Select(RibbonItem.Create).ToList();
            foreach (RibbonItem item in items)
                item.IsStacked = true;
            _items.AddRange(items);
            return items;
        }
    }
}
