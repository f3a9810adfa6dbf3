namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// An entry of a list box: the object it stands for and the text the list shows.
    /// </summary>
    public class MyListBoxItem
    {
        public MyListBoxItem(object key, string text)
        {
            Key = key;
            Text = text;
        }

        public object Key { get; }

        public string Text { get; }

        public override string ToString()
        {
            return Text;
        }
    }
}
