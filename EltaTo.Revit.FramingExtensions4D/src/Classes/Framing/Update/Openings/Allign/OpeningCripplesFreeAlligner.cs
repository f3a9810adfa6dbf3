/*
 * Sets a cripple stud manager's start offset so that its cripple spacing lines up with the nearest
 * stud that has beams and lies from the cripple start point toward the wall's start end. The
 * manager is first set to Centered. If such a stud is found, it is switched to OffsetFromStart
 * with spacing distribution. An exception ends the method silently and keeps whatever settings
 * were already made.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Utilities;
using System.Linq;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Allign
{
    public class OpeningCripplesFreeAlligner
    {
        private readonly TotalFrame _frame;
        private readonly Document _doc;

        public OpeningCripplesFreeAlligner(TotalFrame frame, Document doc)
        {
            _frame = frame;
            _doc = doc;
        }

        public void Allign(CrippleStudManager crippleManager, FrameOpening fOpening)
        {
            try
            {
                if (crippleManager != null)
                {
                    crippleManager.SpacingType = CrippleSpacingType.Centered;

                    XYZ rightToLeft = _frame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                    XYZ topCrippleStartPoint = crippleManager.GetCrippleStartPoint(_frame, _doc, false, fOpening);

                    var segmentsGetted =
                        _frame.GetStudAndAdditionalStudSegmentsSortedFromStart(_doc, null);

                    if (segmentsGetted.Count > 1)
                    {
                        // Each entry keeps the segment, its spacing and the signed distance from
                        // the top cripple start point to the segment's start point, measured along
                        // the end-to-start direction.
                        var x = segmentsGetted.Select(x => new { Segment = x, Spacing = x.Item2, Distance = topCrippleStartPoint.GetDistanceInVerctorWithSign(x.Item1.ProfileCurve.GetStartPoint(), rightToLeft) }).ToList();

                        // Only studs strictly ahead in that direction stay; a stud at the start
                        // point, within tolerance, is dropped as well.
                        x.RemoveAll(x => x.Distance < 0 || x.Distance.IsDoublesEqual(0));
                        x.RemoveAll(x => !x.Segment.Item1.ProfileCurve.HasBeams(_doc));

                        var closest = x.ToList().OrderBy(x => x.Distance).FirstOrDefault();

                        if (closest != null)
                        {
                            double lastSegmentSpacing = closest.Spacing;
                            lastSegmentSpacing = crippleManager.TopCrippleStudSpacing;

                            // The spacing used is TopCrippleStudSpacing. A distance of 130 with
                            // spacing 40 gives 130 % 40 = 10 and an offset of 30; a distance of
                            // exactly 120 gives an offset of a full 40, not 0.
                            double termAvus = System.Math.Abs(closest.Distance) % lastSegmentSpacing;
                            double move = lastSegmentSpacing - termAvus;

                            crippleManager.StartOffset = move;
                            crippleManager.SpacingType = CrippleSpacingType.OffsetFromStart;
                            crippleManager.DistributeBySpacing = true;
                        }
                    }
                }
            }
            catch { }
        }
    }
}
