/*
 * Extension methods on Revit faces: one picks the closed edge loops wound counterclockwise about
 * the face normal, and the other enumerates the face's straight edges.
 */
using EltaTo.CollectionExtensions;
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;

namespace EltaTo.Revit.InsertExtensions.Common.ExtensionMethods
{
    public static class FaceExtensions
    {
        public static IEnumerable<CurveLoop> GetOutsideLoops(this Autodesk.Revit.DB.Face face)
        {
            // The normal at UV zero is the reference for the winding test; for a planar face it is
            // the same at every point.
            var faceNormal = face.ComputeNormal(UV.Zero);
            // Only closed loops wound counterclockwise about that normal pass. The Where filter is
            // deferred and runs when the caller enumerates.
            var outEdges = face.GetEdgesAsCurveLoops()
                .Where(cl => !cl.IsOpen() && cl.IsCounterclockwise(faceNormal));
            
            return outEdges;
        }
        public static IEnumerable<Line> GetFaceEdges(this Autodesk.Revit.DB.Face face)
        {
            foreach(var edgeLoop in face.EdgeLoops)
            {
                // Edges are converted to curves and passed through WhereNotNullCastExt to get Line
                // values. Results are yielded lazily, loop by loop, in the order of EdgeLoops.
                foreach(var line in ((EdgeArray)edgeLoop)
                    .Cast<Autodesk.Revit.DB.Edge>()
                    .Select(e => e.AsCurve())
                    .WhereNotNullCastExt<Line>())
                {
                    yield return line;
                }
            }
        }
    }
}
