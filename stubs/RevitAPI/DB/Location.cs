// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Location, where an element is placed.
namespace Autodesk.Revit.DB
{
    public class Location : APIObject
    {
        public virtual bool Move(XYZ translation) => false;

        public virtual bool Rotate(Line axis, double angle) => false;
    }
}
