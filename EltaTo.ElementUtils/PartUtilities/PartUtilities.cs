using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace EltaTo.ElementUtils.PartUtilities
{
    /// <summary>
    /// The parts made of an element: finding them, their source host, their size and material,
    /// making them anew and excluding them.
    /// </summary>
    public static class PartUtilities
    {
        /// <summary>
        /// The parts now standing for the element: the undivided ones among all parts made of it,
        /// at any depth. Empty when it has none.
        /// </summary>
        public static List<Part> GetAllParts(this Element element)
        {
            if (element?.Document == null)
            {
                return new List<Part>();
            }
            return PartUtils.GetAssociatedParts(element.Document, element.Id, false, true)
                .Select(id => element.Document.GetElement(id))
                .OfType<Part>()
                .ToList();
        }

        /// <summary>
        /// Whether the part has been divided into other parts.
        /// </summary>
        public static bool IsPartSplit(this Part part)
        {
            return part?.Document != null && PartUtils.GetAssociatedParts(part.Document, part.Id, true, false).Any();
        }

        public static bool IsPartExcluded(this Part part)
        {
            return part != null && part.Excluded;
        }

        /// <summary>
        /// Excludes the part from the model (hide) or takes it back.
        /// </summary>
        public static void HidePart(Part part, bool hide)
        {
            if (part != null)
            {
                part.Excluded = hide;
            }
        }

        /// <summary>
        /// The element the part's chain of parts was made from: its host, or any other element
        /// that was divided. Null for a merged part of several sources.
        /// </summary>
        public static Element GetPartParent(this Part part)
        {
            Element current = part;
            while (current is Part currentPart)
            {
                var sources = currentPart.GetSourceElementIds();
                if (sources.Count != 1)
                {
                    return null;
                }
                current = part.Document.GetElement(sources.First().HostElementId);
            }
            return current;
        }

        /// <summary>
        /// The host object an element stands for: the element itself when it is a host object,
        /// the host a part was made from, else null.
        /// </summary>
        public static HostObject GetParentHostObject(this Element element)
        {
            return element as HostObject ?? (element as Part)?.GetPartsHost() as HostObject;
        }

        /// <summary>
        /// The host object (wall, floor, roof) the part was made from, or null.
        /// </summary>
        public static Element GetPartsHost(this Part part)
        {
            return part.GetPartParent() as HostObject;
        }

        /// <summary>
        /// The first part of the part's chain: the one made straight from the host.
        /// </summary>
        public static Part GetPartsMostParentPart(this Part part)
        {
            var current = part;
            while (current != null)
            {
                var sources = current.GetSourceElementIds();
                var parent = sources.Count == 1 ? current.Document.GetElement(sources.First().HostElementId) as Part : null;
                if (parent == null)
                {
                    return current;
                }
                current = parent;
            }
            return null;
        }

        /// <summary>
        /// Takes every part made of the host (or of a part) away, divisions and merges with them,
        /// so that the host (the part) stands undivided again.
        /// </summary>
        public static void ResetPartsToOriginal(this Element host)
        {
            if (host?.Document == null)
            {
                return;
            }
            var doc = host.Document;
            var parts = PartUtils.GetAssociatedParts(doc, host.Id, true, true).ToList();
            var makers = parts.Select(id => doc.GetElement(id)).OfType<Part>()
                .SelectMany(p => p.GetSourceElementIds().Select(s => s.HostElementId).Concat(new[] { p.Id }))
                .Concat(new[] { host.Id })
                .Select(id => PartUtils.GetAssociatedPartMaker(doc, id))
                .Where(m => m != null)
                .Select(m => m.Id);
            doc.Delete(parts.Concat(makers).Distinct().ToList());
        }

        /// <summary>
        /// Makes the host's parts (one a layer) and returns them.
        /// </summary>
        public static List<Part> CreateParts(this HostObject host)
        {
            if (host?.Document == null)
            {
                return new List<Part>();
            }
            PartUtils.CreateParts(host.Document, new List<ElementId> { host.Id });
            return host.GetAllParts();
        }

        public static double GetPartArea(Part part)
        {
            return part?.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED)?.AsDouble() ?? 0.0;
        }

        public static double GetPartHeight(this Part part)
        {
            return part?.get_Parameter(BuiltInParameter.DPART_HEIGHT_COMPUTED)?.AsDouble() ?? 0.0;
        }

        public static double GetPartLength(this Part part)
        {
            return part?.get_Parameter(BuiltInParameter.DPART_LENGTH_COMPUTED)?.AsDouble() ?? 0.0;
        }

        public static Material GetPartMaterial(this Part part)
        {
            var id = part?.get_Parameter(BuiltInParameter.DPART_MATERIAL_ID_PARAM)?.AsElementId();
            return id == null ? null : part.Document.GetElement(id) as Material;
        }

        /// <summary>
        /// The planar face of the part that faces the normal most closely, its normal taken
        /// through the transform; null when none faces it.
        /// </summary>
        public static PlanarFace GetPartFrontFace(IEnumerable<Face> faces, Transform transform, XYZ normal)
        {
            if (faces == null || normal == null)
            {
                return null;
            }
            return faces.OfType<PlanarFace>()
                .Select(f => new { Face = f, Dot = (transform ?? Transform.Identity).OfVector(f.FaceNormal).Normalize().DotProduct(normal.Normalize()) })
                .Where(x => x.Dot > 1e-9)
                .OrderByDescending(x => x.Dot)
                .Select(x => x.Face)
                .FirstOrDefault();
        }
    }
}
