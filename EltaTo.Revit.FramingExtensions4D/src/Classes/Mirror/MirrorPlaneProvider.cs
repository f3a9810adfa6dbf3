/*
 * Asks the user to pick an element whose location line lies horizontally and builds a vertical
 * mirror plane through that line. The selection filter below admits only such elements and no
 * references.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Wpf.Extensions;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mirror
{
    public class MirrorPlaneProvider : IProvider<Plane>
    {
        private UIDocument _uiDoc;
        /// <summary>
        /// Fixed to the Z axis. Candidate lines must lie in a plane with this normal, and the
        /// mirror plane is made to contain it.
        /// </summary>
        private XYZ _planeNormal;
        public MirrorPlaneProvider(UIDocument uiDoc)
        {
            _uiDoc = uiDoc;
            _planeNormal = XYZ.BasisZ;
        }
        public Plane? Provide()
        {
            var element = _uiDoc.PromptUserToSelectInModel(ObjectType.Element, new LineBasedOnPlaneSelectionFilter(_planeNormal),
                                               Localization.GetString("globalMessgeSelectMirrorAxis", "Select Mirror Axis"), true);
            if (element != null)
            {
                // The normal is the line direction crossed with Z, so it is horizontal and
                // perpendicular to the line. For a line along (1,0,0) the normal is (0,-1,0),
                // giving a vertical plane through the start point along the line.
                return Plane.CreateByNormalAndOrigin(
                                 element.GetVectorOfElementLocationCurve().CrossProduct(_planeNormal),
                                 element.GetLocationCurvesStartPoint());
            }
            return null;
        }
    }

    public class LineBasedOnPlaneSelectionFilter : ISelectionFilter
    {
        private XYZ _planeNormal;

        public LineBasedOnPlaneSelectionFilter(XYZ planeNormal)
        {
            _planeNormal = planeNormal;
        }
        public bool AllowElement(Element elem)
        {
            var line = elem.GetLocationCurveLine();
            // The test plane passes through the line's own start point, so any horizontal line
            // passes whatever its elevation; 0.017 is the tolerance handed to IsCurveOnPlane.
            return line != null &&
                    PlaneUtils.IsCurveOnPlane(Plane.CreateByNormalAndOrigin(_planeNormal, line.GetEndPoint(0)), line, 0.017);
        }

        public bool AllowReference(Reference reference, XYZ position)
        {
            // Refusing every reference limits the pick to whole elements.
            return false;
        }
    }
}
