using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// The axes of a frame at a point of its host: on a curved host the host's own axes turn
    /// along it, so at a connection they are taken from the host's line at that point.
    /// </summary>
    public static class FrameVectorsAtPoint
    {
        private const double Tolerance = 1e-9;

        /// <summary>
        /// On a straight host the given axes hold everywhere and come back as they are. On an arc
        /// the Y axis is the arc's tangent at the point and the X axis its horizontal normal there,
        /// each turned to the sense of the given axis.
        /// </summary>
        public static FrameBasePlaneVectors GetVectorsAtPointWhenConnectedToOtherFrame(FramingHost frameHost, XYZ point,
            XYZ yVector, XYZ xVector)
        {
            var curve = (frameHost?.ParentHost?.Location as LocationCurve)?.Curve;
            if (!(curve is Arc) || point == null)
            {
                return new FrameBasePlaneVectors(xVector, yVector);
            }

            var projection = curve.Project(point);
            if (projection == null)
            {
                return new FrameBasePlaneVectors(xVector, yVector);
            }

            var tangent = curve.ComputeDerivatives(projection.Parameter, false).BasisX;
            tangent = new XYZ(tangent.X, tangent.Y, 0);
            if (tangent.GetLength() < Tolerance)
            {
                return new FrameBasePlaneVectors(xVector, yVector);
            }

            tangent = tangent.Normalize();
            if (yVector != null && tangent.DotProduct(yVector) < 0)
            {
                tangent = tangent.Negate();
            }

            var normal = tangent.CrossProduct(XYZ.BasisZ).Normalize();
            if (xVector != null && normal.DotProduct(xVector) < 0)
            {
                normal = normal.Negate();
            }

            return new FrameBasePlaneVectors(normal, tangent);
        }
    }
}
