/*
 * Limits the inter-tab merge so that measurements are joined only with others placed on the same
 * side of the element. Before merging, it works out each measurement's side through the
 * measurement manager and groups the measurements by that side. A side with a single measurement
 * passes it through; a side with several is joined. The result then replaces the info's
 * measurement list.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Manager;
using EltaTo.WorkshopDrawings.TextNote;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.Combination.JoinBetweenTabs
{
    public class JoinSameRuleDifferentTabsOnRespectiveSides : JoinSameRuleDifferentTabs
    {
        public JoinSameRuleDifferentTabsOnRespectiveSides(ElementMeasurerGeneric helper, MeasurementManager measurementManager) : base(helper, measurementManager)
        {
        }









        protected override void Join(MeasurementInfo measurementInfo)
        {
            try
            {
                // Sides must be set before grouping; a measurement that is neither vertical nor
                // horizontal keeps whatever side value it already had.
                FillDimensionPositionOnSides(measurementInfo);
                List<Measurement> joinedToReturn = new List<Measurement>();

                measurementInfo.Measurements.
                GroupBy(m => m.SimplifiedDimensionPositionOnSide).
               ForEachExt(measurementGroupOnSameSide =>
               {
                   //if has only one measurement on any side
                   if (measurementGroupOnSameSide.Count() == 1)
                   {
                       joinedToReturn.Add(measurementGroupOnSameSide.FirstOrDefault());
                   }//else if has many measurement on the same side
                   else
                   {
                       MeasurementsJoiner joiner = new MeasurementsJoiner();
                       joiner.AddGroup(measurementGroupOnSameSide.ToList());
                       joinedToReturn.AddRange(joiner.GetJoined());
                   }
               });
                // The list is replaced only at the end, so an exception during grouping or joining
                // leaves the original measurements in place.
                measurementInfo.Measurements = joinedToReturn;
            }
            catch { }
        }


        private void FillDimensionPositionOnSides(MeasurementInfo measurementInfo)
        {
            try
            {
                foreach (Measurement m in measurementInfo.Measurements)
                {
                    if (_helper.IsVertical(m.OrderDirection))
                    {
                        // Vertical measurements take their side from the configured horizontal
                        // direction, and horizontal ones from the vertical direction.
                        m.SimplifiedDimensionPositionOnSide = _measurementManager.GetVerticalDimensionSide(m.MeasurementSettingsFromDimensionConfig.HorizontalDirection, m);
                    }
                    else if (_helper.IsHorizontal(m.OrderDirection))
                    {
                        m.SimplifiedDimensionPositionOnSide = _measurementManager.GetHorizontalDimensionSide(m.MeasurementSettingsFromDimensionConfig.VerticalDirection, m);
                    }
                }
            }
            catch { }
        }


    }
}
