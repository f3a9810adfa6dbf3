/*
 * Pairs a part with its profile curves, sorted into top, bottom, left and right groups, and
 * decides whether another part can be merged above it or to its right. Edges are compared with
 * AreEqualInAnyDirection, so a shared edge matches whichever way each curve runs. Any exception
 * during a check makes it answer false.
 */
using EltaTo.Geometry;
using EltaTo.Geometry.DataClasses;
using EltaTo.Geometry.Extensions;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts.Merge;

public class MergablePartInfo(Part part, ProfileCurveModel partProfile)
{
    public Part Part { get; set; } = part;
    public ProfileCurveModel PartProfile { get; set; } = partProfile;

    #region RULES

    internal bool CanMergePartOnTop(MergablePartInfo next)
    {
        try
        {
            // Simple case: a single top edge here meets a single bottom edge in next, and the two
            // coincide.
            if (PartProfile.TopCurves.Count is 1 && next.PartProfile.BottomCurves.Count is 1)
            {
                if (PartProfile.TopCurves[0].AreEqualInAnyDirection(next.PartProfile.BottomCurves[0]))
                {
                    return true;
                }
            }
            else
            {
                // Otherwise next needs one bottom edge matching any of this part's top edges and
                // three curves in total. It then merges if one of its top edges, extended to an
                // unbound line, meets this part's left or right side.
                if (next.PartProfile.BottomCurves.Count is 1 &&
                    next.PartProfile.GetTotalCurveCount() is 3 &&
                    PartProfile.TopCurves.Any(x => x.AreEqualInAnyDirection(next.PartProfile.BottomCurves[0])))
                {
                    foreach (var topCurve in next.PartProfile.TopCurves)
                    {
                        if (PartProfile.LeftSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Autodesk.Revit.DB.Line).MakeLineUnbound()))||
                            PartProfile.RightSideCurves.Any(x => x.IsCurvesIntersectingInAnyWay((topCurve as Autodesk.Revit.DB.Line).MakeLineUnbound())))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        catch
        {
            // ignored
        }

        return false;
    }

    internal bool CanMergePartOnSide(MergablePartInfo next)
    {
        try
        {
            if (PartProfile.RightSideCurves.Count is 1 &&
                next.PartProfile.LeftSideCurves.Count is 1 &&
                PartProfile.RightSideCurves[0].AreEqualInAnyDirection(next.PartProfile.LeftSideCurves[0]))
            {
                return true;
            }
        }
        catch
        {
            // ignored
        }
        
        return false;
    }

    #endregion
}
