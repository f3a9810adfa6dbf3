/*
 * Detects when a tag's outline overlaps other tag outlines or the tagged element in a view and
 * searches for an offset that clears it. Each overlap test first slides the other outline along
 * the view direction to the tag's depth, so only the footprint seen in the view counts.
 * AvoidOverlapForTags picks a search direction from the tagging rule or the tag orientation and
 * hands it to SearchForEmptyNoElmentPst. That search either returns a size-based offset at once or
 * steps outward on alternating sides. ApplyMoveAfterOverlap applies such an offset to the tag and
 * to its outline so later checks see the new place; XYZ.Zero means no move.
 */
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.Enums;
using EltaTo.Utilities.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags.TagOverlap
{
    public static class TagOverlapFixer
    {
        /// <summary>
        /// Returns zero when avoidance is off or nothing overlaps. The search runs against tag
        /// outlines only, with avoidOverlapElementToTag false, so the element itself is not tested;
        /// the combined rule passes up plus right, which the search treats as its diagonal mode,
        /// and any other rule leaves the direction at zero.
        /// </summary>
        public static XYZ AvoidOverlapForTags(Document doc, View view, List<Outline> tagsOutlines, Element elementToTag, TaggingDetails td, ITagElement tag, Outline tagOutline)
        {
            if (!td.PreferredPosition.AvoidTagOverlap) return XYZ.Zero;

            if (!CheckIfThereAreIntersectingTags(tagsOutlines, tagOutline, view)) return XYZ.Zero;

            XYZ targetDirection = XYZ.Zero;

            if (td.PreferredPosition.TagginRuleAvoidTagOverlap ==
                TagginRuleAvoidTagOverlap.Horizontally) //To move tag horizontally
            {
                targetDirection = view.RightDirection;
            }

            if (td.PreferredPosition.TagginRuleAvoidTagOverlap ==
                TagginRuleAvoidTagOverlap.Vertically) //To move tag vertically
            {
                targetDirection = view.UpDirection;
            }

            if (td.PreferredPosition.TagginRuleAvoidTagOverlap ==
                TagginRuleAvoidTagOverlap.VerticallyAndHorizontally) //To move tag both directions
            {
                targetDirection = view.UpDirection + view.RightDirection;
            }

            var ptsDelta = SearchForEmptyNoElmentPst(tag.GetElement(), view, targetDirection, elementToTag, false, tagsOutlines,
                null, false, tagOutline);

            return ptsDelta;
        }

        /// <summary>
        /// Horizontal tags are pushed along the view's up direction and all others along right; any
        /// exception, including a null outline list, yields zero.
        /// </summary>
        public static XYZ AvoidOverlapForTags(View view, List<Outline> elementOutlines, Element elementToTag, IndependentTag tag, Outline tagOutline)
        {
            try
            {
                bool overlapIntersection = CheckIfThereAreIntersectingTags(elementOutlines, tagOutline, view);

                if (overlapIntersection)
                {
                    XYZ targetDirection = view.RightDirection;

                    if (tag.TagOrientation ==
                        TagOrientation.Horizontal)
                    {
                        targetDirection = view.UpDirection;
                    }

                    var xyZ = SearchForEmptyNoElmentPst(tag, view, targetDirection, elementToTag, false, elementOutlines);

                    return xyZ;
                }
            }
            catch
            {
                // ignored
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// Rooms move through their tag's location point and independent tags through their head
        /// position; shifting the outline afterwards keeps a cached outline in step with the tag,
        /// and an exception before that leaves the outline unmoved.
        /// </summary>
        public static void ApplyMoveAfterOverlap(Element elementToTag, Element tag, XYZ dPst, Outline tagOutline)
        {
            try
            {
                if (elementToTag is Room)
                {
                    var roomTag = tag as RoomTag;
                    roomTag.Location.Move(dPst);
                }
                else if (tag is IndependentTag indTag)
                {
                    indTag.TagHeadPosition += dPst;
                }

                tagOutline.MinimumPoint += dPst;
                tagOutline.MaximumPoint += dPst;
            }
            catch
            {
                // ignored
            }
        }

        /// <summary>
        /// Each listed outline is moved in place along the view direction by the signed distance
        /// between its center and the tag center, so the outlines in the list stay shifted after
        /// the call; the first hit within 0.01 returns true, and an empty list means no overlap.
        /// </summary>
        public static bool CheckIfThereAreIntersectingTags(List<Outline> tagsOutlines, Outline tagOutline, View view)
        {
            var tagCenter = (tagOutline.MinimumPoint + tagOutline.MaximumPoint) / 2;

            foreach (var outlineFromExistingTag in tagsOutlines)
            {
                var dPstInSameVectorRezolveIntersection =
                    ((outlineFromExistingTag.MinimumPoint + outlineFromExistingTag.MaximumPoint) / 2)
                    .GetDistanceInVerctorWithSign(tagCenter,
                        view.ViewDirection);
                outlineFromExistingTag.MaximumPoint += view.ViewDirection * dPstInSameVectorRezolveIntersection;
                outlineFromExistingTag.MinimumPoint += view.ViewDirection * dPstInSameVectorRezolveIntersection;

                if (tagOutline.Intersects(outlineFromExistingTag, 0.01)) return true;
            }

            return false;
        }

        /// <summary>
        /// Recovers the tag's width along the view's right direction (Item1) and its size across it
        /// (Item2), using cos and sin from the right direction's X and Y. It treats dMinnX and dOnX
        /// as sums of the two rotated sides and solves that two-by-two system: with cos 0.8, sin
        /// 0.6, dMinnX 2.2 (2·0.8+1·0.6) and dOnX 2.0 (2·0.6+1·0.8), dProj is 1.2 and dAdj 1.6,
        /// giving Item1 2 and Item2 1.
        /// </summary>
        public static Tuple<double, double> GetTagDimensionsOnPlaneZ(Document doc, BoundingBoxXYZ tagBb, View view)
        {
            try
            {
                Plane tagPlanenX = PlaneUtils.NewPlane(tagBb.Transform.BasisX, tagBb.Min);

                var ptOfnX = ProjectionUtils.PointProjectionOnPlane(PlaneUtils.NewPlane(tagBb.Transform.BasisX.Negate(), tagBb.Max), tagBb.Min);
                var ptOfX = ProjectionUtils.PointProjectionOnPlane(tagPlanenX, tagBb.Max);

                var dMinnX = tagBb.Min.DistanceTo(ptOfnX);
                var dOnX = ptOfnX.DistanceTo(tagBb.Max);

                var cos = Math.Abs(view.RightDirection.X);
                var sin = Math.Abs(view.RightDirection.Y);

                // The denominator is zero when cos equals sin, as at 45 degrees, and a sin of zero
                // makes dAdj divide zero by zero, so such views give infinite or NaN lengths.
                var dProj = (dMinnX * cos * sin - sin * sin * dOnX) / (cos * cos - sin * sin);
                var dAdj = cos * dProj / sin;
                var dRestMinnX = dMinnX - dAdj;
                var dRestOnX = dOnX - dProj;

                var d2Rev = Math.Sqrt(dRestMinnX * dRestMinnX + dRestOnX * dRestOnX);
                var d1Rev = Math.Sqrt(dProj * dProj + dAdj * dAdj);

                // Those cases, like any exception, return (0, 0), so a caller multiplying a
                // direction by the result gets a zero move.
                if (IsInvalid(d1Rev) || IsInvalid(d2Rev))
                    return Tuple.Create(0.0, 0.0);

                return Tuple.Create(d1Rev, d2Rev);
            }
            catch
            {
                // ignored
            }
            return Tuple.Create(0.0, 0.0);
        }

        /// <summary>
        /// Values beyond 1e9 catch the infinities that a zero denominator produces.
        /// </summary>
        private static bool IsInvalid(double d)
        {
            return d > 1e9 || d < -1e9 || double.IsNaN(d);
        }

        /// <summary>
        /// Returns a move of one tag size along the direction: a world axis uses the view box
        /// extent on that axis, another direction in a view whose up is not vertical uses the
        /// rotated width or height, and a view with vertical up uses the horizontal distance
        /// between the box corners; SearchForEmptyNoElmentPst repeats this logic as its shortcut.
        /// </summary>
        public static XYZ MoveToDesiredDirectioByTagBoxSize(Element tag, View view, XYZ direction)
        {
            var bbox = tag.get_BoundingBox(view);

            if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
            {
                return direction * (bbox.Max.Z - bbox.Min.Z);
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX))
            {
                return direction * (bbox.Max.X - bbox.Min.X);
            }

            if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
            {
                return direction * (bbox.Max.Y - bbox.Min.Y);
            }

            if (!view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, 0.0001)
                && !view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, 0.0001))
            {
                var tupleRealDimmensions = GetTagDimensionsOnPlaneZ(tag.Document, bbox, view);

                if (direction.IsAlmostEqualTo(view.RightDirection, 1e-5)
                    || direction.IsAlmostEqualTo(-view.RightDirection, 1e-5))
                {
                    return direction * tupleRealDimmensions.Item1;
                }

                return direction * tupleRealDimmensions.Item2;
            }

            // Projecting Min onto the vertical line through Max leaves only the horizontal offset,
            // so corners 3 apart in X and 2 apart in Y give √13, about 3.61.
            var ptOfX = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(bbox.Max, XYZ.BasisZ),
                bbox.Min);

            var widthOfTag = ptOfX.DistanceTo(bbox.Min);

            return direction * widthOfTag;
        }

        /// <summary>
        /// Returns an offset for the tag, or XYZ.Zero when no free spot is found. With
        /// avoidOverlapElementToTag set and no forced loop it returns the size-based offset at
        /// once; otherwise it tests growing steps on alternating sides against the tagged element
        /// or the other tags.
        /// </summary>
        public static XYZ SearchForEmptyNoElmentPst(Element tag, View view, XYZ direction, Element elementToTag,
            bool avoidOverlapElementToTag = true, List<Outline> tagsOutlines = null, XYZ tagOutlineDelta = null,
            bool forceSearchLoop = false, Outline myTagOutline = null)
        {
            // To handle down direction, we need to invert the search
            int stepSign = 1;
            // Step grows as stepUnit times this counter: with stepUnit 0.01 it goes 0.01, 0.02,
            // 0.03 and so on.
            int stepCounter = 1;

            double stepUnit = 0.01; //Step will be step of direction vector
            // The direction up plus right selects the diagonal mode, which probes several angles
            // around the tag at each step and uses half-unit steps.
            if (direction.IsAlmostEqualTo(view.UpDirection + view.RightDirection))
            {
                //Top right tag
                stepUnit = 0.5; //Step will be gap between tag and element
            }

            double maxStep = 10;

            double step = stepUnit;

            Outline tagOutline;
            var bbox = tag.get_BoundingBox(view);

            if (avoidOverlapElementToTag && !forceSearchLoop) //Simplified logic
            {
                // Same tag-size offset as MoveToDesiredDirectioByTagBoxSize; on this path no
                // intersection is tested.
                if (direction.IsAlmostEqualTo(XYZ.BasisZ) || direction.Negate().IsAlmostEqualTo(XYZ.BasisZ))
                {
                    return direction * (bbox.Max.Z - bbox.Min.Z);
                }

                if (direction.IsAlmostEqualTo(XYZ.BasisX) || direction.Negate().IsAlmostEqualTo(XYZ.BasisX))
                {
                    return direction * (bbox.Max.X - bbox.Min.X);
                }

                if (direction.IsAlmostEqualTo(XYZ.BasisY) || direction.Negate().IsAlmostEqualTo(XYZ.BasisY))
                {
                    return direction * (bbox.Max.Y - bbox.Min.Y);
                }

                if (!view.UpDirection.IsAlmostEqualTo(XYZ.BasisZ, 0.0001)
                    && !view.UpDirection.IsAlmostEqualTo(-XYZ.BasisZ, 0.0001))
                {
                    var tupleRealDimmensions = GetTagDimensionsOnPlaneZ(tag.Document, bbox, view);

                    if (direction.IsAlmostEqualTo(view.RightDirection, 1e-5)
                        || direction.IsAlmostEqualTo(-view.RightDirection, 1e-5))
                    {
                        return direction * tupleRealDimmensions.Item1;
                    }

                    return direction * tupleRealDimmensions.Item2;
                }


                var ptOfX = ProjectionUtils.GetPointProjected(LineUtils.NewLineUnbound(bbox.Max, XYZ.BasisZ),
                    bbox.Min);

                var widthOfTag = ptOfX.DistanceTo(bbox.Min);

                return direction * widthOfTag;
            }

            // An assembly with exactly one main element is tested through that element.
            var isBeam = (elementToTag is AssemblyInstance);

            if (isBeam) // Assembly
            {
                var memberIdsAssemblyTransformed = EltaTo.ElementUtils.AssemblyUtils.GetMainElementsOfAssembly((AssemblyInstance)elementToTag);

                if (memberIdsAssemblyTransformed.Count == 1)
                {
                    elementToTag = memberIdsAssemblyTransformed[0];
                }
            }

            // Reaching the loop means the element check is off or the loop is forced, so the sign
            // flips on every pass while the counter grows: with stepUnit 0.01 the steps are 0.01,
            // -0.02, 0.03, -0.04 and so on. Negative steps always pass the bound, so the loop
            // stops when the next positive step, 10.01, exceeds maxStep; in diagonal mode it ends
            // after -10.0 is tried.
            while (step <= maxStep)
            {
                if (avoidOverlapElementToTag == false || forceSearchLoop == true)
                {
                    stepSign *= -1;
                }

                // Rebuilt each pass so the shifts do not accumulate, since each step is measured
                // from the starting outline.
                if (myTagOutline != null)
                {
                    tagOutline =
                        new Outline(myTagOutline);
                }
                else
                {
                    tagOutline = BoundingBoxUtils.GetOutline(bbox);
                }

                if (direction.IsAlmostEqualTo(view.UpDirection + view.RightDirection))
                {
                    // The number of probe angles grows with the step: below 2, itm is 1 and there
                    // are 9 probes at 0, 45 up to 360 degrees; at step -2.0, itm is 2 and there
                    // are 18 probes. Because j * 45 / itm is integer division, those angles run 0,
                    // 22, 45, 67 and so on, and a negative step points every probe the opposite
                    // way.
                    int itm = 1;

                    if (Math.Abs(step) >= 2.0)
                    {
                        itm = (int)Math.Abs(step);
                    }

                    for (int j = 0; j < 9 * itm; j++)
                    {
                        //Top right tag
                        var alterntiveTagOutline = new Outline(tagOutline);
                        var ptsDelta = VectorUtils.RotateVector(direction, view.ViewDirection, j * 45 / itm * (Math.PI / 180)) * step;
                        alterntiveTagOutline.MinimumPoint = tagOutline.MinimumPoint + ptsDelta;
                        alterntiveTagOutline.MaximumPoint = tagOutline.MaximumPoint + ptsDelta;

                        bool intersect = CheckIfThereAreIntersectingTags(tagsOutlines, alterntiveTagOutline, view);

                        if (!intersect) return ptsDelta;
                    }
                }
                else
                {
                    // The element test applies here only when forceSearchLoop was set together
                    // with avoidOverlapElementToTag.
                    tagOutline.MinimumPoint += direction * step;
                    tagOutline.MaximumPoint += direction * step;

                    bool intersect;
                    if (avoidOverlapElementToTag)
                    {
                        intersect = CheckIfTagAndElementIntersects(tagOutline, elementToTag, view);
                    }
                    else
                    {
                        intersect = CheckIfThereAreIntersectingTags(tagsOutlines, tagOutline, view);
                    }

                    if (!intersect) return direction * step;
                }

                step = stepSign * stepUnit * (++stepCounter);
            }

            return XYZ.Zero;
        }

        /// <summary>
        /// Uses the element's box in the view, or for structural framing with a positioner its
        /// bottomLeft and topRight corners. That box is moved to the tag's depth along the view
        /// direction and then tested against the tag with a 1e-7 tolerance.
        /// </summary>
        public static bool CheckIfTagAndElementIntersects(Outline tagOutline, Element elToTag, View view, PlacePointInPrefferedElementEdgePosition positioner = null)
        {
            var elToTagBb = elToTag.get_BoundingBox(view);
            var elToTagOutline = BoundingBoxUtils.GetOutline(elToTagBb);

            if (positioner != null && elToTag.Category.Id.IntOrLong() == (long)BuiltInCategory.OST_StructuralFraming)
            {
                elToTagOutline.MinimumPoint = positioner.bottomLeft;
                elToTagOutline.MaximumPoint = positioner.topRight;
            }

            var elToTagPoint = (elToTagOutline.MinimumPoint + elToTagOutline.MaximumPoint) / 2;
            var tagCenter = (tagOutline.MinimumPoint + tagOutline.MaximumPoint) / 2;

            var dPstInSameVectorRezolveIntersection = elToTagPoint.GetDistanceInVerctorWithSign(tagCenter, view.ViewDirection);
            elToTagOutline.MaximumPoint += view.ViewDirection * dPstInSameVectorRezolveIntersection;
            elToTagOutline.MinimumPoint += view.ViewDirection * dPstInSameVectorRezolveIntersection;

            if (tagOutline.Intersects(elToTagOutline, 1e-7)) return true;

            return false;
        }
    }
}
