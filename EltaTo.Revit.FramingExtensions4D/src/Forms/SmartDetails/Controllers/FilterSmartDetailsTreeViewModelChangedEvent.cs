/*
 * A Prism pub/sub event whose payload is the filter view model whose flag was just set.
 */
using Prism.Events;
using WinRes = EltaTo.Revit.FramingExtensions4D.Properties.Resources;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class FilterSmartDetailsTreeViewModelChangedEvent : PubSubEvent<FilterSmartDetailsTreeViewModel>
    {
    }
}
