using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices
{
    /// <summary>
    /// Cuts framing members at their ends by the members they meet there, whatever host (wall,
    /// roof, floor) those belong to: a member meets another at an end when the end point lies in
    /// the other's bounding box.
    /// </summary>
    public static class MultiHostCutBeamsService
    {
        /// <summary>
        /// The structural framing members the user picks; none when the pick is cancelled.
        /// </summary>
        public static List<FamilyInstance> GetBeams(UIDocument uiDoc, string prompt)
        {
            try
            {
                var filter = new EltaTo.ElementUtils.SelectionFilter.ElementCategoryFilter(new[] { BuiltInCategory.OST_StructuralFraming }, true, null);
                return uiDoc.Selection.PickObjects(ObjectType.Element, filter, prompt)
                    .Select(x => uiDoc.Document.GetElement(x) as FamilyInstance)
                    .Where(x => x != null)
                    .ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                return new List<FamilyInstance>();
            }
        }

        /// <summary>
        /// The other structural framing members whose bounding boxes meet the member's.
        /// </summary>
        public static List<Element> GetBeamsInBBox(FamilyInstance beam)
        {
            var box = beam?.get_BoundingBox(null);
            if (box == null)
            {
                return new List<Element>();
            }

            return new FilteredElementCollector(beam.Document)
                .OfCategory(BuiltInCategory.OST_StructuralFraming)
                .OfClass(typeof(FamilyInstance))
                .WherePasses(new BoundingBoxIntersectsFilter(new Outline(box.Min, box.Max)))
                .Where(x => x.Id != beam.Id)
                .ToList();
        }

        /// <summary>
        /// Of the members, those that hold an end point of the member's location line, measured
        /// by their bounding boxes in the active view.
        /// </summary>
        public static List<Element> GetBemsIntersectingEnds(UIDocument uiDoc, FamilyInstance beam, List<Element> beams)
        {
            return IntersectingEnds(beam, beams, uiDoc?.ActiveView);
        }

        /// <summary>
        /// Cuts each member by the members listed with it, skipping pairs already cut either way.
        /// Cancelled when the user stops the work.
        /// </summary>
        public static Result Cut(List<Tuple<FamilyInstance, List<Element>>> beamsAndCutters)
        {
            foreach (var (beam, cutters) in beamsAndCutters)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                var cutting = SolidSolidCutUtils.GetCuttingSolids(beam);
                foreach (var cutter in cutters)
                {
                    if (!cutting.Contains(cutter.Id) && !SolidSolidCutUtils.GetCuttingSolids(cutter).Contains(beam.Id))
                    {
                        SolidSolidCutUtils.AddCutBetweenSolids(beam.Document, beam, cutter);
                    }
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Takes away the cuts of each member by the members listed with it. Cancelled when the
        /// user stops the work.
        /// </summary>
        public static Result Uncut(List<Tuple<FamilyInstance, List<Element>>> beamsAndCutters)
        {
            foreach (var (beam, cutters) in beamsAndCutters)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                var cutting = SolidSolidCutUtils.GetCuttingSolids(beam);
                foreach (var cutter in cutters.Where(x => cutting.Contains(x.Id)))
                {
                    SolidSolidCutUtils.RemoveCutBetweenSolids(beam.Document, beam, cutter);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Turns round the cuts between each member and the members listed with it: where one of
        /// them cuts the other, the other now cuts the one. Every pair is turned once, even when
        /// both of its members were listed. Cancelled when the user stops the work.
        /// </summary>
        public static Result Inverse(List<Tuple<FamilyInstance, List<Element>>> beamsAndOthers)
        {
            var cuts = new List<Tuple<Element, Element>>();
            foreach (var (beam, others) in beamsAndOthers)
            {
                foreach (var other in others)
                {
                    if (SolidSolidCutUtils.GetCuttingSolids(beam).Contains(other.Id))
                    {
                        cuts.Add(Tuple.Create<Element, Element>(beam, other));
                    }
                    else if (SolidSolidCutUtils.GetCuttingSolids(other).Contains(beam.Id))
                    {
                        cuts.Add(Tuple.Create<Element, Element>(other, beam));
                    }
                }
            }

            foreach (var (cut, cutter) in cuts.GroupBy(x => (x.Item1.Id, x.Item2.Id)).Select(x => x.First()))
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                SolidSolidCutUtils.RemoveCutBetweenSolids(cut.Document, cut, cutter);
                SolidSolidCutUtils.AddCutBetweenSolids(cut.Document, cutter, cut);
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Cuts each member by the voids of the members listed with it that carry voids, skipping
        /// those that cut it so already. Cancelled when the user stops the work.
        /// </summary>
        public static Result CutWithVoids(List<Tuple<FamilyInstance, List<Element>>> beamsAndCutters)
        {
            foreach (var (beam, cutters) in beamsAndCutters)
            {
                if (Progress.WasTerminatedByUser)
                {
                    return Result.Cancelled;
                }

                var cutting = InstanceVoidCutUtils.GetCuttingVoidInstances(beam);
                foreach (var cutter in cutters.Where(x => !cutting.Contains(x.Id) && beam.CantCutVoids(x)))
                {
                    InstanceVoidCutUtils.AddInstanceVoidCut(beam.Document, beam, cutter);
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Cuts a newly placed member by the members it meets at its ends.
        /// </summary>
        public static void CutBeamWithAroundBeams(FamilyInstance beam)
        {
            var cutters = IntersectingEnds(beam, GetBeamsInBBox(beam), null);
            if (cutters.Count > 0)
            {
                Cut(new List<Tuple<FamilyInstance, List<Element>>> { Tuple.Create(beam, cutters) });
            }
        }

        private static List<Element> IntersectingEnds(FamilyInstance beam, List<Element> beams, View view)
        {
            if (!(beam?.Location is LocationCurve locationCurve) || beams == null)
            {
                return new List<Element>();
            }

            var ends = new[] { locationCurve.Curve.GetEndPoint(0), locationCurve.Curve.GetEndPoint(1) };
            return beams.Where(x =>
            {
                var box = x.get_BoundingBox(view) ?? x.get_BoundingBox(null);
                return box != null && ends.Any(p => Contains(box, p));
            }).ToList();
        }

        private static bool Contains(BoundingBoxXYZ box, XYZ point)
        {
            const double tolerance = 1e-6;
            return point.X >= box.Min.X - tolerance && point.X <= box.Max.X + tolerance &&
                   point.Y >= box.Min.Y - tolerance && point.Y <= box.Max.Y + tolerance &&
                   point.Z >= box.Min.Z - tolerance && point.Z <= box.Max.Z + tolerance;
        }
    }
}
