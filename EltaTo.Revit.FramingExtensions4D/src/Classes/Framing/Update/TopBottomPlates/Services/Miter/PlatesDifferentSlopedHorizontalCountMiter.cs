/*
 * Adjusts the joint between neighbouring plate segments when exactly one of the two has an empty
 * plate block (zero beams) while plates are not symmetrical. Miter walks each adjacent pair. For a
 * mixed pair it cuts the first segment's end on the second segment's face plane and the second
 * segment's start on the first segment's face plane. Both cuts are anchored at the segment's own
 * profile end point and get zero flange. Pairs where both blocks, or neither, are empty keep the
 * lengthens they already had.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesDifferentSlopedHorizontalCountMiter : PlatesEndPointMiterBase, IPlatesMiter
    {
        protected readonly TotalFrame _frame;
        /// <summary>
        /// Per-segment test bound to this miter's plate type; see
        /// PlatesDifferentBlocksHelper.IsSegmentWithUnSymmetricEmptyBlock.
        /// </summary>
        private readonly Func<TotalFrame, ProfileSegment, bool> _isSegmentWithEmptyBlock;
        private readonly StudType _plateType;

        public PlatesDifferentSlopedHorizontalCountMiter(TotalFrame frame,StudType plateType) : base(frame)
        {
            _plateType = plateType;
            _frame = frame;
            _isSegmentWithEmptyBlock = (f, p) => PlatesDifferentBlocksHelper.IsSegmentWithUnSymmetricEmptyBlock(f, p, _plateType);
        }

        /// <summary>
        /// With fewer than two segments nothing happens. An exception ends the loop quietly and
        /// keeps the changes made to earlier pairs. For segments A, B, C where only B is empty,
        /// both the A–B and B–C joints are rewritten.
        /// </summary>
        public void Miter<T>(List<T> segments,bool fallbackRotateBySlope) where T : ProfileSegment
        {
            try
            {
                for (int i = 0; i < segments.Count - 1; i++)
                {
                    var item1 = segments[i];
                    var item2 = segments[i + 1];

                    bool item1EmptyBlock = _isSegmentWithEmptyBlock(_frame, item1);
                    bool item2EmptyBlock = _isSegmentWithEmptyBlock(_frame, item2);

                    // The two conditions exclude each other and apply identical cuts, so together
                    // they fire once when exactly one segment is empty. A missing face plane or
                    // plane passes a null normal to EndLengthen.
                    if (item1EmptyBlock && !item2EmptyBlock)
                    {
                        item1.RightLengthen = new EndLengthen(item2.CurveFacePlane?.Plane?.Normal, item1.ProfileCurve.GetEndPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item1.EndFlange = 0;
                        item1.EndFlangeType = StartFlangeType.External;

                        item2.LeftLengthen = new EndLengthen(item1.CurveFacePlane?.Plane?.Normal, item2.ProfileCurve.GetStartPoint(), EndLengthenType.AutoCalculatedFromProfile);
                        item2.StartFlange = 0;
                        item2.StartFlangeType = StartFlangeType.External;
                    }
                    if (item2EmptyBlock && !item1EmptyBlock)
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
