using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.ElementExtentions;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Roof faces the user picks, in the model or in a linked model, and the top or bottom faces
    /// of a roof or floor. (Kept with the document descriptions of EltaTo.ElementExtentions, which
    /// build on EltaTo.ElementUtils.)
    /// </summary>
    public static class RoofUtilities
    {
        /// <summary>
        /// The option that turns the span direction of framing on roofs a quarter turn clockwise;
        /// off unless a tool sets it.
        /// </summary>
        public static bool RotateRoofSpanDirection90DegreeClockwise { get; set; }

        /// <summary>
        /// The face the reference points to and the host object that holds it. The reference is
        /// taken in the first document (the project's own); a pick in a linked model is followed
        /// into the linked document, and transform is set to the link's placement (it stays as it was
        /// for a pick in the model itself). With the Top or Bottom layer only a face looking up, or
        /// down, is accepted. Null when the reference leads to no face of a host object.
        /// </summary>
        public static Face GetFaceAndRoofByReference(List<DocumentInfo> documents, Reference reference, LayerType layerType, ref HostObject roof, ref Transform transform)
        {
            roof = null;
            var document = documents?.FirstOrDefault()?.Doc;
            if (reference == null || document == null)
            {
                return null;
            }

            var element = document.GetElement(reference.ElementId);
            var faceReference = reference;
            var faceTransform = transform;
            if (element is RevitLinkInstance link && reference.LinkedElementId != ElementId.InvalidElementId)
            {
                element = link.GetLinkDocument()?.GetElement(reference.LinkedElementId);
                faceReference = reference.CreateReferenceInLink();
                faceTransform = link.GetTotalTransform();
            }

            if (!(element is HostObject host) || !(host.GetGeometryObjectFromReference(faceReference) is Face face))
            {
                return null;
            }

            var normalZ = face.ComputeNormal(new UV(0, 0)).Z;
            if ((layerType == LayerType.Top && normalZ <= 1e-9) || (layerType == LayerType.Bottom && normalZ >= -1e-9))
            {
                return null;
            }

            roof = host;
            transform = faceTransform;
            return face;
        }

        /// <summary>
        /// The same lookup with the arguments in the order of the roof split tools.
        /// </summary>
        public static Face GetFaceAndRoofByReference(List<DocumentInfo> documents, Reference reference, ref Transform transform, out HostObject roof, ref LayerType layerType)
        {
            roof = null;
            return GetFaceAndRoofByReference(documents, reference, layerType, ref roof, ref transform);
        }

        /// <summary>
        /// The faces of the host's solids that look up (top) or down (not top); a vertical face
        /// is neither.
        /// </summary>
        public static FaceArray GetTopOrBottomFaces(HostObject host, bool top)
        {
            var faces = new FaceArray();
            var geometry = host?.get_Geometry(new Options());
            if (geometry == null)
            {
                return faces;
            }

            foreach (var face in geometry.OfType<Solid>().SelectMany(s => s.Faces.Cast<Face>()))
            {
                var normalZ = face.ComputeNormal(new UV(0, 0)).Z;
                if (top ? normalZ > 1e-9 : normalZ < -1e-9)
                {
                    faces.Append(face);
                }
            }
            return faces;
        }
    }
}
