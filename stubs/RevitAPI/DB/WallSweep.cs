// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.WallSweep, a sweep or reveal run along walls.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class WallSweep : Element
    {
        public WallSweep(Document document)
            : base(document)
        {
        }

        public List<ElementId> HostIds { get; set; } = new List<ElementId>();

        public IList<ElementId> GetHostIds() => HostIds;
    }
}
