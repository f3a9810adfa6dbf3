/*
 * Merges the dimension measurements that one rule produced in different view tabs, keeping one set
 * per direction. The public Join takes the infos that carry inter-tab join data and groups them by
 * rule id. It splits each group into vertical and horizontal lists and folds each list into its
 * priority "0" info. Folded infos are collected and removed from the system's MeasureInfos only
 * after every group is done. The virtual per-info Join then merges the combined measurements, and
 * a subclass can replace that step.
 */
using EltaTo.CollectionExtensions;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.RuleElements;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using System.Collections.Generic;
using System.Linq;


namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class JoinSameRuleDifferentTabs
    {
        #region [Fields And Constructors and Init]
        /// <summary>
        /// Decides whether a measurement direction counts as vertical or horizontal; the side-aware
        /// subclass also uses both fields to find dimension sides.
        /// </summary>
        protected readonly ElementMeasurerGeneric _helper;
        protected readonly MeasurementManager _measurementManager;

        public JoinSameRuleDifferentTabs(ElementMeasurerGeneric helper, MeasurementManager measurementManager)
        {
            _measurementManager = measurementManager;
            _helper = helper;
        }


        #endregion





        /// <summary>
        /// Collects the infos folded into a priority info so RemoveJoined can drop them once all
        /// groups are merged.
        /// </summary>
        private readonly List<MeasurementInfo> _joinedToRemoveFromAll = new List<MeasurementInfo>();


        public void Join(SystemMeasurementInfo systemMeasure)
        {
            try
            {
                systemMeasure.MeasureInfos.
                    Where(info => info.JoinBetweenSameRuleTabsInfo != null).
                    GroupBy(info => info.JoinBetweenSameRuleTabsInfo.RuleUid,
                    x => x).
                    ForEachExt(infoooo =>
                    {
                        var sameRuleDifferentTabsVerticalDimensions = new List<MeasurementInfo>();
                        var sameRuleDifferentTabsHorizontalDimensions = new List<MeasurementInfo>();
                        foreach (var info in infoooo)
                        {
                            // The first measurement with segments decides the direction of the
                            // whole info; an info without one, or with a direction that is neither
                            // vertical nor horizontal, is never joined.
                            var m = info.Measurements.FirstOrDefault(m => m.TotalSegements > 0);
                            if (m != null)
                            {
                                if (_helper.IsVertical(m.OrderDirection))
                                {
                                    sameRuleDifferentTabsVerticalDimensions.Add(info);
                                }
                                else if (_helper.IsHorizontal(m.OrderDirection))
                                {
                                    sameRuleDifferentTabsHorizontalDimensions.Add(info);
                                }
                            }
                        }
                        Join(sameRuleDifferentTabsVerticalDimensions);
                        Join(sameRuleDifferentTabsHorizontalDimensions);
                    });
                RemoveJoined(systemMeasure);
            }
            catch { }
        }




        private void RemoveJoined(SystemMeasurementInfo systemMeasure)
        {
            try
            {
                //remove joined
                foreach (var infoToRemove in _joinedToRemoveFromAll)
                {
                    systemMeasure.MeasureInfos.Remove(infoToRemove);
                }
            }
            catch { }
        }


        private void Join(List<MeasurementInfo> sameRuleDifferentTabsVerticalDimensions)
        {
            try
            {

                if (sameRuleDifferentTabsVerticalDimensions.Count > 1)
                {
                    // Only the first info with priority "0" receives the others; without one the
                    // list is left as is. A second "0" info is neither merged nor removed, because
                    // the filter below takes only non-"0" priorities.
                    MeasurementInfo priority = sameRuleDifferentTabsVerticalDimensions.FirstOrDefault(x => x.JoinBetweenSameRuleTabsInfo.Priority == "0");
                    if (priority != null)
                    {

                        // Example: priorities "0", "5", "5" give the first info the measurables
                        // and measurements of the other two, and both of those are queued for
                        // removal.
                        sameRuleDifferentTabsVerticalDimensions.Where(x => x.JoinBetweenSameRuleTabsInfo.Priority != "0").
                             ForEachExt(x =>
                             {
                                 priority.Measurables.AddRange(x.Measurables);
                                 priority.Measurements.AddRange(x.Measurements);
                                 priority.JoinMeasuresBetweenSameRuleDifferentTabs = true;
                                 _joinedToRemoveFromAll.Add(x);

                             });
                        // The flag is set here only when at least one info was folded in, so a
                        // lone priority info keeps its measurements unchanged.
                        if (priority.JoinMeasuresBetweenSameRuleDifferentTabs)
                        {
                            Join(priority);
                        }
                    }

                }

            }
            catch { }
        }



        protected virtual void Join(MeasurementInfo measurementInfo)
        {
            // All measurements go to the joiner as one group, whatever side they sit on.
            MeasurementsJoiner joiner = new MeasurementsJoiner();
            joiner.AddGroup(measurementInfo.Measurements);
            measurementInfo.Measurements = joiner.GetJoined().ToList();
        }

        



    }
}
