using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.MepUtils
{
    public static class ConnectorExtensions
    {
        /// <summary>
        /// The connector whose origin is nearest to the point; null when there is none.
        /// </summary>
        public static Connector GetConnectorNearest(this IEnumerable<Connector> connectors, XYZ point)
        {
            return connectors.OrderBy(c => c.Origin.DistanceTo(point)).FirstOrDefault();
        }
    }
}
