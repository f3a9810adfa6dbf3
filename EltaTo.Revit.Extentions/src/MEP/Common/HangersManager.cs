using System;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.Extentions.MEP.Common
{
    /// <summary>
    /// What hangers need to know of the runs they carry.
    /// </summary>
    public static class HangersManager
    {
        /// <summary>
        /// The profile of a duct, pipe, tray or fabrication run, read from its first connector that
        /// has one; Invalid when it has none, or with throwIfUnknown an error.
        /// </summary>
        public static ConnectorProfileType GetShape(Element host, bool throwIfUnknown)
        {
            var connectors = (host as MEPCurve)?.ConnectorManager?.Connectors ?? (host as FabricationPart)?.ConnectorManager?.Connectors;
            var shape = connectors?.Cast<Connector>().Select(c => c.Shape).FirstOrDefault(s => s != ConnectorProfileType.Invalid) ?? ConnectorProfileType.Invalid;
            if (shape == ConnectorProfileType.Invalid && throwIfUnknown)
            {
                throw new InvalidOperationException("The element has no connector with a profile.");
            }
            return shape;
        }
    }
}
