using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils
{
    public static class HostObjectUtilities
    {
        /// <summary>
        /// References to the host's faces of the layer, in the order the host gives them
        /// (layers from exterior to interior).
        /// </summary>
        public static IList<Reference> GetFaceReferences(HostObject ho, LayerType layerType)
        {
            switch (layerType)
            {
                case LayerType.Top: return HostObjectUtils.GetTopFaces(ho);
                case LayerType.Bottom: return HostObjectUtils.GetBottomFaces(ho);
                case LayerType.Exterior: return HostObjectUtils.GetSideFaces(ho, ShellLayerType.Exterior);
                default: return HostObjectUtils.GetSideFaces(ho, ShellLayerType.Interior);
            }
        }

        /// <summary>
        /// The type of the host (a wall, floor or roof type); null when it has none.
        /// </summary>
        public static HostObjAttributes GetHostObjectType(this Element host)
        {
            return host?.Document?.GetElement(host.GetTypeId()) as HostObjAttributes;
        }
    }
}
