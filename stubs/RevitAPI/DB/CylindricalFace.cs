// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.CylindricalFace, a face on a cylinder.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class CylindricalFace : Face
    {
        public CylindricalFace(XYZ origin, XYZ axis, XYZ radiusX, XYZ radiusY, IList<CurveLoop> loops)
            : base(loops)
        {
            Origin = origin;
            Axis = axis.Normalize();
            RadiusX = radiusX;
            RadiusY = radiusY;
        }

        public XYZ Origin { get; }

        public XYZ Axis { get; }

        private XYZ RadiusX { get; }

        private XYZ RadiusY { get; }

        public XYZ get_Radius(int index) => index == 0 ? RadiusX : RadiusY;

        public override XYZ Evaluate(UV params1) =>
            Origin + RadiusX * Math.Cos(params1.U) + RadiusY * Math.Sin(params1.U) + Axis * params1.V;

        public override XYZ ComputeNormal(UV point) => (RadiusX * Math.Cos(point.U) + RadiusY * Math.Sin(point.U)).Normalize();
    }
}
