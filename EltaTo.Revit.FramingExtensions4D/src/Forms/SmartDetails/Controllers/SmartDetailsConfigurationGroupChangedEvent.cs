/*
 * A payload-free Prism event signalling that a smart details configuration group changed.
 */
using Prism.Events;
using WinRes = EltaTo.Revit.FramingExtensions4D.Properties.Resources;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class SmartDetailsConfigurationGroupChangedEvent : PubSubEvent
    {
    }
}
