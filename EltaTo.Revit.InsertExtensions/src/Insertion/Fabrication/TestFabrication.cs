/*
 * Provides static fabrication helpers. They collect every hanger button from the services loaded
 * in the document's fabrication configuration. They also pick a connector from a ConnectorManager
 * by its primary or secondary flag, or by nearness to a point.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;
using System.Linq;
using EltaTo.MepUtils;
using EltaTo.Revit.InsertExtensions.Common.ExtensionMethods;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.InsertExtensions.Insertion.Fabrication
{
    public static class TestFabrication
    {
        public static List<FabricationServiceButton> GetHangerButtons(Document doc)
        {
            return FabricationConfiguration.GetFabricationConfiguration(doc).
                                          GetAllLoadedServices().
                                          SelectMany(GetHangersInService).
                                          ToList();
        }


        /// <summary>
        /// Walks every button of every palette and yields only those that are hangers. A null
        /// service yields nothing. The walk is lazy, so buttons are read only as the result is
        /// enumerated.
        /// </summary>
        public static IEnumerable<FabricationServiceButton> GetHangersInService(FabricationService service)
        {
            if (service != null)
            {
                for (int i = 0; i < service.PaletteCount; ++i)
                {   
                    for (int j = 0; j < service.GetButtonCount(i); ++j)
                    {
                        FabricationServiceButton btn = service.GetButton(i, j);
                        if (btn != null && btn.IsAHanger)
                            yield return btn;
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first connector flagged as primary, or null when there is none.
        /// </summary>
        public static Connector GetPrimaryConnector(ConnectorManager cm)
        {
            foreach (Connector conn in cm.Connectors)
            {
                if (conn.GetMEPConnectorInfo().IsPrimary)
                    return conn;
            }
            return null;
        }

        /// <summary>
        /// Returns the first connector flagged as secondary, or null when there is none.
        /// </summary>
        public static Connector GetSecondaryConnector(ConnectorManager cm)
        {
            foreach (Connector conn in cm.Connectors)
            {
                if (conn.GetMEPConnectorInfo().IsSecondary)
                    return conn;
            }

            return null;
        }

        /// <summary>
        /// A null manager makes cm.Connectors throw. That exception, like any from
        /// GetConnectorNearest, is swallowed and null is returned.
        /// </summary>
        public static Connector GetConnectorClosestToPoint(ConnectorManager cm, XYZ point)
        {
            try
            {
                return cm.Connectors.Cast<Connector>().GetConnectorNearest(point);
            }
            catch { }

            return null;
        }
    }
}
