// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Frame, an origin with three basis vectors.
namespace Autodesk.Revit.DB
{
    public class Frame : APIObject
    {
        public Frame()
            : this(XYZ.Zero, XYZ.BasisX, XYZ.BasisY, XYZ.BasisZ)
        {
        }

        public Frame(XYZ origin, XYZ basisX, XYZ basisY, XYZ basisZ)
        {
            Origin = origin;
            BasisX = basisX;
            BasisY = basisY;
            BasisZ = basisZ;
        }

        public XYZ Origin { get; set; }

        public XYZ BasisX { get; set; }

        public XYZ BasisY { get; set; }

        public XYZ BasisZ { get; set; }
    }
}
