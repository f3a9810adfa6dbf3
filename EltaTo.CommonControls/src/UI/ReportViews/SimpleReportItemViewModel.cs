/*
 * Holds one report row, made of a group, an item description and a message, each written through
 * the base class SetProperty; the constructor assigns all three as passed, null included, with no
 * fallback text.
 */
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.ReportViews;

public class SimpleReportItemViewModel : ViewModelBaseWithUIValidation
{
    private string _itemGroup;
    public string ItemGroup
    {
        get { return _itemGroup; }
        set { SetProperty(ref _itemGroup, value); }
    }

    private string _itemDescription;
    public string ItemDescription
    {
        get { return _itemDescription; }
        set { SetProperty(ref _itemDescription, value); }
    }

    private string _message;
    public string Message
    {
        get { return _message; }
        set { SetProperty(ref _message, value); }
    }

    public SimpleReportItemViewModel(string itemGroup, string itemDescription, string message)
    {
        ItemGroup = itemGroup;
        ItemDescription = itemDescription;
        Message = message;
    }
}
