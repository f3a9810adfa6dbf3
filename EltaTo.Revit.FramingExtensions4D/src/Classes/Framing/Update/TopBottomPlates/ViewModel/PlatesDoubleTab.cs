/*
 * Tab view model that groups plate rule parameters for one stud type. It starts visible with the
 * group name "PlatesDoubleTab" and an empty rule parameter list, and hands the base the value from
 * KingSimpleAndCustomVm.GetNonExistingElementBelongs.
 */
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlatesDoubleTab : DoubleTabOpeningRuleParameterProviderBase
    {
        public PlatesDoubleTab(StudType studType) : base(KingSimpleAndCustomVm.GetNonExistingElementBelongs())
        {
            IsVisible = true;
            GroupName = "PlatesDoubleTab";
            StudsType = studType;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }
    }
}
