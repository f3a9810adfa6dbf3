using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Filter;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Comparers.Equality;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    /// <summary>
    /// Tags each tab's measurements of one rule with the rule id and a priority, so the tab joiners
    /// can later merge them.
    /// </summary>
    public class RuleInterTabJoinDimensionLines
    {
        private MeasureRule _rule;
        public RuleInterTabJoinDimensionLines(MeasureRule rule)
        {
            _rule = rule;

        }

        //join only  in same level && with same alignment of dimension lines of this rule for all tabs
        public List<MeasurementInfo> JoinBetweenRuleTabs(List<MeasurementInfo> singleRuleAllTabsMeasurements)
        {

            try
            {
                // Tagging happens only when at least two tabs of the rule opt into joining;
                // otherwise the list is returned unchanged.
                if (_rule.MeasureDetails.Count(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs) > 1)
                {

                    //first element wins for setting the dim location on all others tabs
                    ElementViewType priorityTabToDefinePositionsOfDim = _rule.MeasureDetails.FirstOrDefault(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs).ViewType;
                    //assign different condition name for next filters
                    List<MeasurementInfo> priorityTabDimensions = singleRuleAllTabsMeasurements.FindAll(x => x.ElementPositionInView == priorityTabToDefinePositionsOfDim);
                    // Every opting tab whose view type differs from the priority tab gets the lower
                    // priority; tabs that did not opt into joining are left untouched.
                    List<MeasurementInfo> allOtherTabDimensions = singleRuleAllTabsMeasurements.FindAll(x => x.ElementPositionInView != priorityTabToDefinePositionsOfDim
                        && _rule.MeasureDetails.Any(tab => tab.JoinDimensionsBetweenMeasureDetailsTabs && tab.ViewType == x.ElementPositionInView));
                    //assign all side tab dims to rule 
                    priorityTabDimensions.ForEach(m =>
                    {
                        // Priority "0" marks the entries the other tabs are merged into; the
                        // joiners compare against this exact string.
                        m.JoinBetweenSameRuleTabsInfo = new Model.DTOs.JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "0");
                    });
                    allOtherTabDimensions.ForEach(m =>
                    {
                        // Any value other than "0" marks an entry to be merged into the priority
                        // one and removed.
                        m.JoinBetweenSameRuleTabsInfo = new Model.DTOs.JoinMeasurementsBetweenSameRuleTabsInfo(_rule.ID.ToString(), "5");
                    });
                }
            }
            catch { }

            // The same list instance is returned, with its entries tagged in place.
            return singleRuleAllTabsMeasurements;




        }
















        /// <summary>
        /// Builds the join strategy for one dimension direction: side-based joining when the side
        /// is set per element, otherwise joining all, followed in both cases by a uniqueness
        /// filter.
        /// </summary>
        public IMeasurementJoinStrategy StandardJoinByDetails(MeasurementDetails details,Plane levelPlane, bool isVertical)
        {

            // Created here but not passed to any strategy.
            LineOnPlanePathEqualityComparer lineComparer = new LineOnPlanePathEqualityComparer(levelPlane); 

            List<IMeasurementJoinStrategy> strategies = new List<IMeasurementJoinStrategy>();


            //join by nearest side line (leftmost, middle, rightmost)
            if ((isVertical && details.VerticalDimensionSide == HorizontalDirection.ByElement) || 
                (!isVertical && details.HorizontalDimensionSide == VerticalDirection.ByElement))
            {
                strategies.Add(new MeasurementJoinBySide());
            }
            else
            {
                strategies.Add(new JoinAllMeasurementsRule());
            }

            // Added last, so duplicates are filtered after joining.
            strategies.Add(new UniqueFilterRule());

            return new CompositeJoinRule(strategies);
        }


    }
}
