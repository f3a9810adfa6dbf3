using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.ElementExtentions;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Lets the user pick a face of a roof, in the model or in a linked model, of the given layer
    /// (see RoofUtilities.GetFaceAndRoofByReference).
    /// </summary>
    public class RoofFaceSelectionFilter : ISelectionFilter
    {
        private readonly List<DocumentInfo> _documents;
        private readonly LayerType _layerType;

        public RoofFaceSelectionFilter(List<DocumentInfo> documents, LayerType layerType)
        {
            _documents = documents;
            _layerType = layerType;
        }

        public bool AllowElement(Element elem)
        {
            return elem is RoofBase || elem is RevitLinkInstance;
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            HostObject roof = null;
            Transform transform = null;
            var face = RoofUtilities.GetFaceAndRoofByReference(_documents, reference, _layerType, ref roof, ref transform);
            return face != null && roof is RoofBase;
        }
    }
}
