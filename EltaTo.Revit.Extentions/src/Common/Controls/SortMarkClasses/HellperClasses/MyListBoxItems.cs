using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// The entries of a list box, in their order.
    /// </summary>
    public class MyListBoxItems : List<MyListBoxItem>
    {
        public void Add(object key, string text)
        {
            Add(new MyListBoxItem(key, text));
        }

        /// <summary>
        /// Puts the entries into the list box's items, in their order.
        /// </summary>
        public void ToListBoxItems(ListBox.ObjectCollection items)
        {
            foreach (var item in this)
            {
                items.Add(item);
            }
        }
    }
}
