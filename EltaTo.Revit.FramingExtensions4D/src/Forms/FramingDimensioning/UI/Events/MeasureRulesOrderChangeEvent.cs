/*
 * A Prism pub/sub event whose payload is a sequence of MeasureRule objects passed to subscribers.
 */
using System.Collections.Generic;
using Prism.Events;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Events
{
    public class MeasureRulesOrderChangeEvent : PubSubEvent<IEnumerable<MeasureRule>>
    {
    }
}
