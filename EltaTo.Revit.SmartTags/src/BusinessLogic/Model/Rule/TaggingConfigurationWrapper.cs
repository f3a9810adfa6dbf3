/*
 * Declares two Prism pub/sub events, one carrying a TaggingRuleWrapper and one with no payload.
 * Also declares a wrapper that exposes a TaggingConfiguration's ID read-only and its Name
 * read-write through the ModelWrapper base's GetValue and SetValue.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
using System;

namespace EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;

public class TaggingRuleChangeEvent : Prism.Events.PubSubEvent<TaggingRuleWrapper>
{
}
public class TaggingOrderChangeEvent : Prism.Events.PubSubEvent
{
}
public class TaggingConfigurationWrapper : ModelWrapper<TaggingConfiguration>
{
    public TaggingConfigurationWrapper(TaggingConfiguration m) : base(m)
    {
    }

    public Guid ID
    {
        get { return GetValue<Guid>(nameof(ID)); }
    }

    public string Name
    {
        get { return GetValue<string>(nameof(Name)); }
        set { SetValue(value, nameof(Name)); }
    }
}
