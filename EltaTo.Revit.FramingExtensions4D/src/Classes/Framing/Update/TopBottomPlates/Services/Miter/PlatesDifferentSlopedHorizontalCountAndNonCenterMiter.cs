/*
 * Adjusts the joint between neighbouring plate segments when exactly one of the two uses a
 * non-center plate block while plates are not symmetrical. Miter walks each adjacent pair. For a
 * mixed pair it cuts the first segment's end on the second segment's face plane and the second
 * segment's start on the first segment's face plane. Both cuts are anchored at the segment's own
 * profile end point and get zero flange. Pairs where both blocks, or neither, are non-center keep
 * the lengthens they already had.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesDifferentSlopedHorizontalCountAndNonCenterMiter : PlatesEndPointMiterBase, IPlatesMiter
    {
        protected readonly TotalFrame _frame;
        /// <summary>
        /// Per-segment test bound to this miter's plate type; see
        /// PlatesDifferentBlocksHelper.IsSegmentNonCenter.
        /// </summary>
        private readonly Func<TotalFrame, ProfileSegment, bool> _isSegmentNonCenter;
        private readonly StudType _plateType;

        public PlatesDifferentSlopedHorizontalCountAndNonCenterMiter(TotalFrame frame, StudType plateType) : base(frame) 
        {
            _plateType = plateType;
            _frame = frame;
            _isSegmentNonCenter = (f, p) => PlatesDifferentBlocksHelper.IsSegmentNonCenter(f, p, _plateType);
        }

        /// <summary>
        /// With fewer than two segments nothing happens. An exception ends the loop quietly and
        /// keeps the changes made to earlier pairs. For segments A, B, C where only A is
        /// non-center, only the A–B joint is rewritten.
        /// </summary>
        public void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment
        {
            try
            {
                for (int i = 0; i < segments.Count - 1; i++)
                {
                    var item1 = segments[i];
                    var item2 = segments[i + 1];

                    bool item1NonCenterBlock = _isSegmentNonCenter(_frame, item1);
                    bool item2NonCenterBlock = _isSegmentNonCenter(_frame, item2);

                    // The two conditions exclude each other and apply identical cuts, so together
                    // they fire once when exactly one segment is non-center. A missing face plane
                    // or plane passes a null normal to EndLengthen.
                    if (item1NonCenterBlock && !item2NonCenterBlock)
                    {
                        item1.RightLengthen = new EndLengthen(item2.CurveFacePlane?.Plane?.Normal, item1.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item1.EndFlange = 0;
                        item1.EndFlangeType = StartFlangeType.External;

                        item2.LeftLengthen = new EndLengthen(item1.CurveFacePlane?.Plane?.Normal, item2.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item2.StartFlange = 0;
                        item2.StartFlangeType = StartFlangeType.External;
                    }
                    if (item2NonCenterBlock && !item1NonCenterBlock)
                    {
                        item1.RightLengthen = new EndLengthen(item2.CurveFacePlane?.Plane?.Normal, item1.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item1.EndFlange = 0;
                        item1.EndFlangeType = StartFlangeType.External;

                        item2.LeftLengthen = new EndLengthen(item1.CurveFacePlane?.Plane?.Normal, item2.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item2.StartFlange = 0;
                        item2.StartFlangeType = StartFlangeType.External;
                    }
                }
            }
            catch
            {

            }
        }
    }
}
