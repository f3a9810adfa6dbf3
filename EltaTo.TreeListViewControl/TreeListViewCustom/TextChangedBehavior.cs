namespace EltaTo.TreeListViewControl.TreeListViewCustom
{
    /// <summary>
    /// Behaviour of the tree list view's text cells when their text changes.
    /// </summary>
    public class TextChangedBehavior
    {
    }
}
