using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// The axes of a family symbol placed on a face: a hosted family faces out of its host (its Y
    /// is the face normal), any other takes the face as its work plane (its Z is the normal).
    /// </summary>
    public class FamilyPlacementDatumModelInstance
    {
        private readonly XYZ _normalAxis;

        public FamilyPlacementDatumModelInstance(FamilySymbol familySymbol)
        {
            _normalAxis = familySymbol?.Family?.FamilyPlacementType == FamilyPlacementType.OneLevelBasedHosted
                ? XYZ.BasisY
                : XYZ.BasisZ;
        }

        /// <summary>
        /// The normal of the face to place the family on so that the datum's axis points along the
        /// vector and the family's remaining axis points up: the vector itself when the datum is
        /// the normal, else the vector turned a quarter about the vertical. For example, a work
        /// plane based family with its hand along X needs a face whose normal is -Y.
        /// </summary>
        public XYZ GetNeededFaceNormal(XYZ vector, FamilyPlacementDatumModel datum)
        {
            XYZ direction = vector.Normalize();
            XYZ turned = direction.CrossProduct(XYZ.BasisZ);
            if (datum.Axis.IsAlmostEqualTo(_normalAxis) || turned.IsZeroLength())
            {
                return direction;
            }

            // The family's remaining axis, taken positive, is the one turned up; the sign keeps
            // the axes right handed.
            XYZ up = new XYZ(1, 1, 1) - datum.Axis - _normalAxis;
            double sign = _normalAxis.DotProduct(datum.Axis.CrossProduct(up));
            return turned.Normalize() * sign;
        }
    }
}
