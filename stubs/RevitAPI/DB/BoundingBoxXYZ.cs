// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.BoundingBoxXYZ, a box given by two corners in its own transform.
namespace Autodesk.Revit.DB
{
    public class BoundingBoxXYZ : APIObject
    {

        public BoundingBoxXYZ()
        {
        }

        public XYZ Min { get; set; } = XYZ.Zero;

        public XYZ Max { get; set; } = XYZ.Zero;

        public Transform Transform { get; set; } = Transform.Identity;

        public bool Enabled { get; set; } = true;
    }
}
