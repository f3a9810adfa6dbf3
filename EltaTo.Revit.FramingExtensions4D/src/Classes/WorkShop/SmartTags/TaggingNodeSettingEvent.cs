/*
 * Two payload-less Prism events that TaggingDetails publishes when its tag template changes.
 */
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags
{
    public class TaggingNodeSettingChanged : PubSubEvent
    {
    }

    public class TaggingTab123SettingChanged : PubSubEvent
    {
    }
}
