// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.HostObject, an element that hosts others (walls, floors, roofs).
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class HostObject : Element
    {
        public HostObject(Document document)
            : base(document)
        {
        }

        /// <summary>
        /// The instances hosted by this element; with shadows, also the instances that cut it
        /// with their voids.
        /// </summary>
        public IList<ElementId> FindInserts(bool addRectOpenings, bool includeShadows, bool includeEmbeddedWalls, bool includeSharedEmbeddedInserts) =>
            Document.AllElements.OfType<FamilyInstance>().Where(i => i.Host == this).Select(i => i.Id)
                .Concat(includeShadows ? InstanceVoidCutUtils.GetCuttingVoidInstances(this) : new List<ElementId>())
                .Distinct().ToList();
    }
}
