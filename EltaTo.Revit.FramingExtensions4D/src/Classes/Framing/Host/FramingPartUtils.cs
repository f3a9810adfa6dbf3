/*
 * Finds which compound-structure layer of a framing host's parent holds a given part. It binds
 * every layer of the parent host to a one-part list along the host's bottom-to-top direction and
 * returns the first layer that received the part, or null.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Host
{
    using System.Collections.Generic;
    using System.Linq;
    using EltaTo.CompoundStructureExtensions.Classes;
    using EltaTo.CompoundStructureExtensions.Utilities;
    using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
    using Autodesk.Revit.DB;

    public static class FramingPartUtils
    {
        public static CompoundStructureLayerInfo GetPartLayer(FramingHost frameHost)
        {
            // The cast sits outside the try block of the overload, so a direct host that is not a
            // Part throws here instead of giving null.
            return GetPartLayer(frameHost, (Part)frameHost.DirectFrameHost);
        }

        public static CompoundStructureLayerInfo GetPartLayer(FramingHost frameHost, Part part)
        {
            try
            {
                var layersWhithParts = HostObjectProfileUtilities.BindLayersWithParts(HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost),
                new List<Part> { part },
                frameHost.Fv.BottomToTop);

                if (layersWhithParts != null && layersWhithParts.Any())
                {
                    // If no layer received the part, the result is null, either from the default
                    // that Find returns or through the catch.
                    return layersWhithParts.Find(x => x.Item2.Any()).Item1;
                }

            }
            catch
            {
            }

            return null;
        }
    }
}
