// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Architecture.RoomTag.
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.Architecture
{
    public class RoomTag : SpatialElementTag
    {
        public RoomTag(Document document)
            : base(document)
        {
        }

        public Room Room { get; set; }
    }
}
