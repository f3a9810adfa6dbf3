namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// What drives a bid browser from outside; the browser keeps the one it was started with.
    /// </summary>
    public class BidBrowserControler
    {
    }
}
