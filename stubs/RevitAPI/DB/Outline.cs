// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Outline, an axis-aligned box given by two corners.
using System;

namespace Autodesk.Revit.DB
{
    public class Outline : APIObject
    {
        public Outline(XYZ minimumPoint, XYZ maximumPoint)
        {
            MinimumPoint = minimumPoint;
            MaximumPoint = maximumPoint;
        }

        public Outline(Outline other)
            : this(other.MinimumPoint, other.MaximumPoint)
        {
        }

        public XYZ MinimumPoint { get; set; }

        public XYZ MaximumPoint { get; set; }

        public bool IsEmpty => MinimumPoint.X > MaximumPoint.X || MinimumPoint.Y > MaximumPoint.Y || MinimumPoint.Z > MaximumPoint.Z;

        internal static Outline Of(BoundingBoxXYZ box)
        {
            var outline = new Outline(box.Transform.OfPoint(box.Min), box.Transform.OfPoint(box.Min));
            outline.AddPoint(box.Transform.OfPoint(box.Max));
            return outline;
        }

        public void AddPoint(XYZ point)
        {
            MinimumPoint = new XYZ(Math.Min(MinimumPoint.X, point.X), Math.Min(MinimumPoint.Y, point.Y), Math.Min(MinimumPoint.Z, point.Z));
            MaximumPoint = new XYZ(Math.Max(MaximumPoint.X, point.X), Math.Max(MaximumPoint.Y, point.Y), Math.Max(MaximumPoint.Z, point.Z));
        }

        public bool Contains(XYZ point, double tolerance) =>
            point.X >= MinimumPoint.X - tolerance && point.X <= MaximumPoint.X + tolerance
            && point.Y >= MinimumPoint.Y - tolerance && point.Y <= MaximumPoint.Y + tolerance
            && point.Z >= MinimumPoint.Z - tolerance && point.Z <= MaximumPoint.Z + tolerance;

        public bool Intersects(Outline other, double tolerance) =>
            other.MinimumPoint.X <= MaximumPoint.X + tolerance && other.MaximumPoint.X >= MinimumPoint.X - tolerance
            && other.MinimumPoint.Y <= MaximumPoint.Y + tolerance && other.MaximumPoint.Y >= MinimumPoint.Y - tolerance
            && other.MinimumPoint.Z <= MaximumPoint.Z + tolerance && other.MaximumPoint.Z >= MinimumPoint.Z - tolerance;

        public void Scale(double scaleFactor)
        {
            XYZ center = (MinimumPoint + MaximumPoint) / 2;
            XYZ half = (MaximumPoint - MinimumPoint) / 2 * scaleFactor;
            MinimumPoint = center - half;
            MaximumPoint = center + half;
        }
    }
}
