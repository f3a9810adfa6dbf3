/*
 * Holds a mutable record of one Revit element: its id, insertion point and host, plus optional
 * facing and hand orientation vectors and a rotation value. Every field has a public getter and
 * setter, so any holder of the object can overwrite values after construction.
 */
namespace EltaTo.Revit.Extentions.Forms
{
    using Autodesk.Revit.DB;

    public class SelectedElementsInfo
    {
        private ElementId _id;
        private XYZ _insertionPoint;
        private Element _host;
        private XYZ _facingOrientation;
        private XYZ _handOrientation;
        private double _rotation;

        public XYZ HandOrientation
        {
            get => _handOrientation;
            set => _handOrientation = value;
        }

        public XYZ FacingOrientation
        {
            get => _facingOrientation;
            set => _facingOrientation = value;
        }

        public double Rotation
        {
            get => _rotation;
            set => _rotation = value;
        }

        public Element Host
        {
            get => _host;
            set => _host = value;
        }

        /// <summary>
        /// The facing and hand orientations stay null and rotation stays 0 here, so readers must
        /// check for null before using those vectors.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
        }

        /// <summary>
        /// Parameter order puts rotation before hand orientation, so two XYZ arguments must not be
        /// swapped positionally.
        /// </summary>
        public SelectedElementsInfo(ElementId id, XYZ insertionPoint, Element host, XYZ facing, double rotation, XYZ handOrientation)
        {
            _id = id;
            _insertionPoint = insertionPoint;
            _host = host;
            _facingOrientation = facing;
            _rotation = rotation;
            _handOrientation = handOrientation;
        }

        public XYZ InsertionPoint
        {
            get => _insertionPoint;
            set => _insertionPoint = value;
        }

        public ElementId Id
        {
            get => _id;
            set => _id = value;
        }
    }
}
