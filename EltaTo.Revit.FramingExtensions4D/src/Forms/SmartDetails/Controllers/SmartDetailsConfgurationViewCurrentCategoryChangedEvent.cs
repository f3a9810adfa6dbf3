/*
 * A payload-free Prism event signalling that the configuration view's current category changed.
 */
using Prism.Events;
using WinRes = EltaTo.Revit.FramingExtensions4D.Properties.Resources;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfgurationViewCurrentCategoryChangedEvent : PubSubEvent
    {
    }
}
