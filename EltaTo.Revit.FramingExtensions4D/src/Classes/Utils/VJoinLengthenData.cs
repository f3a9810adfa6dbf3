using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Utils
{
    /// <summary>
    /// A wall's plates meeting a neighbouring wall at a V join, seen from the wall: how far a
    /// plate's end is lengthened to reach the neighbour's face, the near one (the face turned to
    /// the wall) or the far one, so the layers lap over each other in turn.
    /// </summary>
    public class VJoinLengthenData
    {
        private readonly Wall _wall;
        private readonly Wall _other;

        public VJoinLengthenData(Wall wall, Wall other)
        {
            _wall = wall;
            _other = other;
        }

        /// <summary>
        /// The distance from the plate's end that points along the direction to the neighbour's
        /// far face (toFarFace) or near face, measured along the direction; negative where the
        /// plate runs past the face. 0 without a neighbour or for a direction along its faces.
        /// </summary>
        public double GetLengthenVSolidValue(Curve plateCurve, XYZ direction, bool toFarFace)
        {
            Curve otherCurve = (_other?.Location as LocationCurve)?.Curve;
            Curve wallCurve = (_wall?.Location as LocationCurve)?.Curve;
            if (plateCurve == null || direction == null || otherCurve == null || wallCurve == null)
            {
                return 0;
            }

            XYZ along = otherCurve.GetEndPoint(1) - otherCurve.GetEndPoint(0);
            XYZ normal = new XYZ(-along.Y, along.X, 0);
            if (normal.IsZeroLength())
            {
                return 0;
            }

            normal = normal.Normalize();
            if (direction.IsZeroLength())
            {
                return 0;
            }

            XYZ unit = direction.Normalize();
            double approach = new XYZ(unit.X, unit.Y, 0).DotProduct(normal);
            if (Math.Abs(approach) < 1e-9)
            {
                return 0;
            }

            XYZ origin = otherCurve.GetEndPoint(0);
            XYZ wallMiddle = (wallCurve.GetEndPoint(0) + wallCurve.GetEndPoint(1)) / 2;
            double wallSide = Math.Sign((wallMiddle - origin).DotProduct(normal));
            double faceOffset = (toFarFace ? -wallSide : wallSide) * _other.Width / 2;
            XYZ end = plateCurve.GetEndPoint(0).DotProduct(unit) > plateCurve.GetEndPoint(1).DotProduct(unit)
                ? plateCurve.GetEndPoint(0)
                : plateCurve.GetEndPoint(1);
            double distanceToFace = faceOffset - (end - origin).DotProduct(normal);
            return distanceToFace / approach;
        }
    }
}
