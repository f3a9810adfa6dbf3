/*
 * Declares two Prism events: one carrying a TaggingConfigurationWrapper and one carrying a
 * sequence of TaggingRule models.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.SmartTags.BusinessLogic.Model.Rule;
using Prism.Events;

namespace EltaTo.Revit.SmartTags.TreeView;

public class TaggingConfigurationChangeEvent : PubSubEvent<TaggingConfigurationWrapper>
{
}

public class TaggingRulesOrderChangeEvent : PubSubEvent<IEnumerable<TaggingRule>>
{
}
