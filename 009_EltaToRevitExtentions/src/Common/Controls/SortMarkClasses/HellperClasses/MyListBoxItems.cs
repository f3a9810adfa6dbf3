namespace EltaTo.Revit.Extentions.Common.Controls.SortMarkClasses.HellperClasses
{
    /// <summary>
    /// The entries of a list box, in their order.
    /// </summary>
    public class MyListBoxItems : List<MyListBoxItem>
    {
    }
}
