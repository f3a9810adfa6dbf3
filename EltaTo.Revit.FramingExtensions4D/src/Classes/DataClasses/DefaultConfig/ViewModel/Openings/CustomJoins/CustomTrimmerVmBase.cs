using System;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    /// <summary>
    /// The settings tab of the trimmer studs of one side of an opening: the trimmers' block as a
    /// custom join, drawn from the opening's edge outwards (left to right for the left side).
    /// </summary>
    public class CustomTrimmerVmBase : CustomJoinVmBase
    {
        public CustomTrimmerVmBase(CustomTrimmerConnection block, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeftToRight,
            Func<bool> kingStudHasCount, IEventAggregator eventAggregator)
            : base(block, extendEndsEnabled, studType, isInstanceConfiguration, typesFilter, doc, isLeftToRight,
                eventAggregator, null)
        {
            GroupName = isLeftToRight ? "TrimmerLeft" : "TrimmerRight";
            TAG = "Trimmer";
        }
    }
}
