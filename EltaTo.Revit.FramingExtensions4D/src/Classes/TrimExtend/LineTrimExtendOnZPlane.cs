/*
 * Computes a new line that trims or extends one line so it ends where it meets the plane through a
 * boundary line; each failed step yields null.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;

namespace EltaTo.Revit.FramingExtensions4D.Classes.TrimExtend
{
    public class LineTrimExtendOnZPlane
    {
        public Line TrimExtend(Line lineToExtend, Line extendBoundary, XYZ clickePointOnElementToExtendToRemainInTrimmedLine)
        {
            if (lineToExtend != null && extendBoundary != null)
            {
                var boundaryPlane = GetExtendBoundaryPlane(extendBoundary);
                if (boundaryPlane != null)
                {
                    // The line is made unbound so an intersection beyond its current ends is still
                    // found.
                    var lineToExtendUnLimited = lineToExtend.MakeLineUnbound();
                    var extendPoint = IntersectionUtils.CurvePlaneIntersection(lineToExtendUnLimited, boundaryPlane, true);
                    if (extendPoint != null)
                    {
                        Line extendedResult = null;
                        // With a clicked point, the overload that takes that point is used; its
                        // out flag is ignored here.
                        if(clickePointOnElementToExtendToRemainInTrimmedLine != null)
                        {
                            extendedResult = lineToExtend.ExtendLineToPoint(extendPoint, clickePointOnElementToExtendToRemainInTrimmedLine, out var endPointModified);
                        }
                        else
                        {
                            extendedResult = lineToExtend.ExtendLineToPoint(extendPoint);
                        }

                        return extendedResult;
                    }
                }
            }

            return null;
        }

        private Plane GetExtendBoundaryPlane(Line exendToLine)
        {
            Plane boundaryPlane = null;
            try
            {
                var boundaryDir = exendToLine.GetPerpendicularVectorToCurveUp(XYZ.BasisZ);
                // The plane is built only from a non-null, non-zero vector. It passes through the
                // boundary line's start and is spanned by that vector and the line's direction.
                if (boundaryDir != default && !boundaryDir.IsVectorsEqualAnySide(XYZ.Zero))
                {
                    boundaryPlane = Plane.CreateByOriginAndBasis(exendToLine.GetEndPoint(0), boundaryDir, exendToLine.Direction);
                }
            }
            catch
            {
                // Any exception while building the plane gives null.
                return boundaryPlane;
            }

            return boundaryPlane;
        }
    }
}
