// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Architecture.Room.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Architecture
{
    public class Room : SpatialElement
    {
        public Room(Document document)
            : base(document)
        {
        }
    }
}
