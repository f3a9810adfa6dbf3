using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// The four corners of a box in the plane of a frame: P1 and P2 on its start side (bottom and
    /// top), P3 and P4 on its end side (bottom and top).
    /// </summary>
    public class MergedBox
    {
        public MergedBox(XYZ p1, XYZ p2, XYZ p3, XYZ p4)
        {
            P1 = p1;
            P2 = p2;
            P3 = p3;
            P4 = p4;
        }

        public XYZ P1 { get; }

        public XYZ P2 { get; }

        public XYZ P3 { get; }

        public XYZ P4 { get; }

        public XYZ GetMidPoint()
        {
            return (P1 + P2 + P3 + P4) / 4;
        }
    }
}
