using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Intersect;

/// <summary>
/// Finds where lines cross a profile outline, with the line and every curve pushed onto the datum
/// plane first.
/// </summary>
public class IntersectManager
{
    public CurveArray Profile { get; set; }

    public FrameDatumPlane DatumnPlane { get; set;}

    public IntersectManager(CurveArray profile, FrameDatumPlane frameDatumnPlane)
    {
        Profile = profile;
        DatumnPlane = frameDatumnPlane;
    }


    /// <summary>
    /// Returns an empty list for a null or empty profile, a projection that is not a line, or any
    /// exception.
    /// </summary>
    public List<XYZ> Intersect(Line line, double lengthenDist = 0)
    {
        var result = new List<XYZ>();
        try
        {
            line = DatumnPlane.PushCurveOnPlane(line, false) as Line;
            if (Profile != null && !Profile.IsEmpty && line != null)
            {
                List<XYZ> pts;
                foreach (Curve curve in Profile)
                {
                    if (lengthenDist > 0)
                    {
                        var curveLengthened = curve.LenthenCurve(lengthenDist, lengthenDist);
                        pts = DatumnPlane.PushCurveOnPlane(curveLengthened, false).GetIntersectPointsReal(line);
                    }
                    else
                    {
                        pts = DatumnPlane.PushCurveOnPlane(curve, false).GetIntersectPointsReal(line);
                    }

                    if (pts != null)
                    {
                        result.AddRange(pts);
                    }
                }
            }
        }
        catch { }

        return result;

    }

    /// <summary>
    /// The first line starts at leftPoint and line i starts at i * offset along pushDir; for
    /// example nr = 3 and offset = 0.5 give lines at 0, 0.5 and 1.0. A line that misses even after
    /// lengthening adds nothing, so result can hold fewer than nr lists and list positions may not
    /// match line numbers.
    /// </summary>
    public List<List<XYZ>> Intersect(double nr, double offset, XYZ leftPoint, XYZ pushDir, FrameDatumPlane lcPlane, XYZ lineDirection = null, double lengthenDist = 0)
    {
        // Les paramètres sont les suivants :
        // - nr : le nombre de lignes à créer
        // - offset : la distance entre les lignes
        // - leftPoint : le point de départ de la première ligne
        // - lcPlane : le plan de projection
        // - lengthenDist : la distance à laquelle il faut allonger les courbes
        // La méthode retourne une liste de listes de points (chaque liste de points correspond à une ligne)
        var result = new List<List<XYZ>>();
        try
        {
            // With no direction given, the lines are vertical.
            lineDirection ??= XYZ.BasisZ;
            var line = LineUtils.NewLineUnbound(leftPoint, lineDirection);
            if (line != null && nr > 0)
            {
                // The exact profile is tried first; the lengthened curves are used only when that
                // finds nothing, so lengthening cannot add extra crossings to a line that already
                // hits.
                var toadd = Intersect(line);
                if (toadd != null && toadd.Count > 0)
                {
                    toadd = lcPlane.PushPointsOnPlane(toadd);
                    result.Add(toadd);
                }
                else
                {
                    toadd = Intersect(line, lengthenDist);
                    if (toadd != null && toadd.Count > 0)
                    {
                        toadd = lcPlane.PushPointsOnPlane(toadd);
                        result.Add(toadd);
                    }
                }

                // A fractional nr is rounded up by this loop; for example 2.5 gives three lines.
                for (var index = 1; index < nr; index++)
                {
                    line = LineUtils.NewLineUnbound(lcPlane.OffsetPointOnLayerSurface(leftPoint, pushDir, index * offset, false, true), lineDirection);
                    toadd = Intersect(line);
                    if (toadd != null && toadd.Count > 0)
                    {
                        toadd = lcPlane.PushPointsOnPlane(toadd);
                        result.Add(toadd);
                    }
                    else
                    {
                        toadd = Intersect(line, lengthenDist);
                        if (toadd != null && toadd.Count > 0)
                        {
                            toadd = lcPlane.PushPointsOnPlane(toadd);
                            result.Add(toadd);
                        }
                    }
                }
            }
        }
        catch { }

        return result;

    }

    /// <summary>
    /// The list must already be sorted along the stud. Each pass drops whichever end point lies
    /// nearer to the second point; for example, with points at 0, 1 and 5, the point at 0 is
    /// removed, leaving 1 and 5. Lists of two points or fewer are not changed.
    /// </summary>
    public static void FixMoreThenTwoPointsInStud(List<XYZ> pointsInSegment)
    {
        // Cette méthode permet de corriger les points d'intersection entre une ligne et les côtés d'une pièce
        // Les paramètres sont les suivants :
        // - pointsInSegment : les points d'intersection entre la ligne et les côtés de la pièce
        // Si le nombre de points est supérieur à 2, la méthode supprime les points en trop
        // pour qu'il n'y ait plus que deux points d'intersection
        try
        {
            if (pointsInSegment.Count > 2)
            {
                var first = pointsInSegment.First();
                var last = pointsInSegment.Last();
                var startPoint = pointsInSegment[1];

                if (first.DistanceTo(startPoint) < last.DistanceTo(startPoint))
                {
                    pointsInSegment.RemoveAt(0);
                }
                else
                {
                    pointsInSegment.RemoveAt(pointsInSegment.Count - 1);
                }

                // Recursif until we have only 2 points
                if (pointsInSegment.Count > 2)
                {
                    FixMoreThenTwoPointsInStud(pointsInSegment);
                }
            }
        }
        catch { }
    }

    /// <summary>
    /// The sort must come before the trim, because the trim reads the ends and the second point as
    /// positions along the stud.
    /// </summary>
    public List<XYZ> GetIntersectionsFromUnboundLine(Line line, XYZ frameBottomToTop, double lengthenDist)
    {
        var intersectPointsOnLine = Intersect(line, lengthenDist);

        // This retry uses the same arguments as the first call.
        if (!intersectPointsOnLine.Any())
        {
            intersectPointsOnLine = Intersect(line, lengthenDist);
        }

        // Order by direction
        intersectPointsOnLine.Sort(new XYZ_ByDirectionComparer(frameBottomToTop));

        IntersectManager.FixMoreThenTwoPointsInStud(intersectPointsOnLine);

        return intersectPointsOnLine;
    }

}
