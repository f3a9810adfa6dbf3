/*
 * Trims a Revit part by splitting strips off the top and bottom of its profile, at distances set
 * by a sheathing layout, and returns the part that is left. ApplyOffsetAsCutOff measures both cut
 * points inward from the profile bounds along the frame directions. It splits the part with
 * SinglePartSplitter along a line through each cut point. It then asks GetMainPartAfterSplitOff to
 * sort the resulting parts by which side of each cut plane their profiles reach. Split-off parts
 * are hidden unless the layout says to keep them, and the document is regenerated. Any exception
 * is swallowed, and the method returns whatever result held at that point, which starts as the
 * input part.
 */
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using CategoryUtils = EltaTo.ElementUtils.CategoryUtils;
using CurveUtils = EltaTo.Geometry.CurveUtils;
using DocumentRefreshUtils = EltaTo.ElementUtils.DocumentRefreshUtils;
using DoubleUtilities = EltaTo.Utilities.DoubleUtilities;
using FourBoundingPlanesExtensions = EltaTo.WorkshopDrawings.Model.FourBoundingPlanesExtensions;
using PartUtilities = EltaTo.ElementUtils.PartUtilities.PartUtilities;
using VectorUtils = EltaTo.Geometry.VectorUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.OffsetSplit
{
    public class OffsetAsSplitOfParts
    {
        /// <summary>
        /// The frame vectors come from the host and supply the BottomToTop and LeftToRight
        /// directions used for both the bounds and the cut planes.
        /// </summary>
        private readonly FrameVectorBase _fv;
        private readonly FramingHost _frameHost;

        public OffsetAsSplitOfParts(FramingHost frameHost)
        {
            _frameHost = frameHost;
            _fv = _frameHost.Fv;
        }

        public Part ApplyOffsetAsCutOff(Part part, SheathingLayout sheathingLayout)
        {
            Part result = part;
            try
            {
                if (part != null)
                {
                    // profileBounds is the part's profile bounds along the frame's bottom-to-top and
                    // left-to-right directions. The offsets below are measured inward from these
                    // bounds.
                    var profileBounds = FourBoundingPlanesExtensions.GetFromPointsByDirection(CurveUtils.GetEndPoints(PartAnalyzer.GetPartProfile(part, _fv, out var profiles), true), _fv.BottomToTop, _fv.LeftToRight);
                    var splittingCurves = new List<SplittingCurve>();
                    // When both offsets are zero, nothing is split and the input part is returned
                    // unchanged.
                    var thicknessTopoffset = sheathingLayout.TopSplitOffOffset;
                    var thicknessbottomoffset = sheathingLayout.BottomSplitOffOffset;

                    if (!DoubleUtilities.IsZero(thicknessTopoffset) || !DoubleUtilities.IsZero(thicknessbottomoffset))
                    {
                        // Plane2 of the height bounds is treated as the upper bound, so the top
                        // cut point moves down by the top offset; for bounds at 0 and 3 with a top
                        // offset of 0.5, the cut lies at 2.5 along BottomToTop.
                        var topCutPoint = profileBounds.Height.Plane2.Origin + _fv.BottomToTop.Negate() * thicknessTopoffset;
                        // The cut line spans the profile width between the LeftToRight bounds,
                        // through the cut point.
                        var topc = profileBounds.Width.GetLineBetweenBounds(topCutPoint, true);
                        var bottomCutPoint = profileBounds.Height.Plane1.Origin + _fv.BottomToTop * thicknessbottomoffset;
                        var bottomc = profileBounds.Width.GetLineBetweenBounds(bottomCutPoint, true);

                        // Both lines are added even when only one offset is non-zero; a zero
                        // offset puts its line on the profile edge itself.
                        splittingCurves.Add(new SplittingCurve(topc, string.Empty, false, false, null));
                        splittingCurves.Add(new SplittingCurve(bottomc, string.Empty, false, false, null));
                        new SinglePartSplitter(_frameHost).Split(part, splittingCurves);
                        List<Part> effectedParts;
                        // Each plane's normal points out of the part: up at the top cut and down
                        // at the bottom cut, so anything on the normal side lies in a cut-off
                        // strip.
                        result = GetMainPartAfterSplitOff(PartUtilities.GetAllParts(part), new List<Plane>
                        {
                            Plane.CreateByNormalAndOrigin(_fv.BottomToTop, topCutPoint),
                            Plane.CreateByNormalAndOrigin(_fv.BottomToTop.Negate(), bottomCutPoint)
                        }, out effectedParts);
                        if (!sheathingLayout.DoNotExcludeSplitOffParts)
                            effectedParts.ForEach(p => PartUtilities.HidePart(p, true));
                        // Regenerating here lets later geometry queries see the split and the
                        // hidden parts.
                        DocumentRefreshUtils.RegenerateDocument(_frameHost.Document);
                        // If no main part could be picked but the original element is still valid,
                        // that element is returned.
                        if (result == null && CategoryUtils.IsValidElement(part))
                        {
                            result = part;
                        }
                    }
                }
            }
            catch { }
            return result;
        }

        /// <summary>
        /// With one part, no split took place and it is the main part. Otherwise a part counts as
        /// split off when the start point of any of its profile curves lies on the normal side of a
        /// cut plane, within a 1e-06 tolerance. The first part not marked is returned, or the first
        /// part of all when every part is marked.
        /// </summary>
        private Part GetMainPartAfterSplitOff(List<Part> allParts, List<Plane> splitOffPlanes, out List<Part> splitOffParts)
        {
            splitOffParts = new List<Part>();
            if (allParts.Count == 1)
            {
                return allParts.FirstOrDefault();
            }
            var boundingCurves = allParts.Select(x => new
            {
                Part = x,
                Profile = PartAnalyzer.GetPartProfile(x, _fv, out var _)
            }).ToList();
            foreach (var splitOffPlane in splitOffPlanes)
            {
                splitOffParts.AddRange(boundingCurves.FindAll(x =>
                    x.Profile.Any(c =>
                        VectorUtils.IsVectorPointingToSide(VectorUtils.GetVector(splitOffPlane.Origin, c.GetEndPoint(0)),
                            splitOffPlane.Normal, 1e-06))).Select(x => x.Part));
            }

            return allParts.Except(splitOffParts).FirstOrDefault() ?? allParts.FirstOrDefault();
        }
    }
}
