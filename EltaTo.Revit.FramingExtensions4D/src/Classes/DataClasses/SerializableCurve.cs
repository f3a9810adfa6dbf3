using Autodesk.Revit.DB;
using SerializableXYZ = EltaTo.Revit.Extentions.Serialization.XYZ;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// A straight curve as the frame stores it: its two end points, which the framing steps may
    /// move one by one.
    /// </summary>
    public class SerializableCurve
    {
        public SerializableCurve()
        {
        }

        public SerializableCurve(Curve curve)
        {
            StartPoint = new SerializableXYZ(curve.GetEndPoint(0));
            EndPoint = new SerializableXYZ(curve.GetEndPoint(1));
        }

        public SerializableXYZ StartPoint { get; set; }

        public SerializableXYZ EndPoint { get; set; }

        public Line GetLine()
        {
            return Line.CreateBound(StartPoint.GetXYZ(), EndPoint.GetXYZ());
        }
    }
}
