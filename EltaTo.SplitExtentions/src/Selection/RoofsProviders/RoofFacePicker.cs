/*
 * Lets the user pick roof top faces through the Revit selection UI, with a filter accepting only
 * top faces of roofs in the container's documents, then turns each reference back into its face,
 * roof and link transform. A cancelled pick gives an empty list, whose FirstOrDefault has a null
 * Roof for callers to test.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.GeometryAnalyzer.Models;

namespace EltaTo.SplitExtentions.Selection.RoofsProviders
{
    /// <summary>
    /// Top faces of roofs the user picks, in the model or in a linked model, each with its roof
    /// and the placement of its link (null in the model itself).
    /// </summary>
    public static class RoofFacePicker
    {
        public static List<(RoofBase Roof, FaceInfo Face, Transform TLinked)> PickFaces(DocumentContainer docH, string prompt, bool single)
        {
            var result = new List<(RoofBase, FaceInfo, Transform)>();
            var documents = docH.AllDocuments;
            var filter = new RoofFaceSelectionFilter(documents, LayerType.Top);
            List<Reference> references;
            try
            {
                // With single, PickObject returns one reference; otherwise PickObjects lets the
                // user pick several before finishing.
                references = single
                    ? new List<Reference> { docH.UiDoc.Selection.PickObject(ObjectType.Face, filter, prompt) }
                    : docH.UiDoc.Selection.PickObjects(ObjectType.Face, filter, prompt).ToList();
            }
            catch (Autodesk.Revit.Exceptions.OperationCanceledException)
            {
                // Cancelling throws OperationCanceledException, which becomes an empty result here
                // instead of reaching callers.
                return result;
            }

            foreach (var reference in references.Where(x => x != null))
            {
                HostObject host = null;
                Transform transform = null;
                // The transform stays null for a face in the model itself and holds the link's
                // placement for a face in a linked model.
                var face = RoofUtilities.GetFaceAndRoofByReference(documents, reference, LayerType.Top, ref host, ref transform);
                // References that give no face, or a host that is not a roof, are dropped, so the
                // list can be shorter than the pick.
                if (face != null && host is RoofBase roof)
                {
                    result.Add((roof, new FaceInfo(face, reference, roof, transform), transform));
                }
            }

            return result;
        }
    }
}
