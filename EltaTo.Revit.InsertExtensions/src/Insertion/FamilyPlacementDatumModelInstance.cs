using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// How a family symbol faces on the face it is placed on: a hosted family faces out of its
    /// host, any other takes the face as its work plane and faces across its hand (its facing is
    /// the face normal crossed with the hand).
    /// </summary>
    public class FamilyPlacementDatumModelInstance
    {
        private readonly bool _facesAlongNormal;

        public FamilyPlacementDatumModelInstance(FamilySymbol familySymbol)
        {
            _facesAlongNormal = familySymbol?.Family?.FamilyPlacementType == FamilyPlacementType.OneLevelBasedHosted;
        }

        /// <summary>
        /// The normal of the face to place the family on so that it faces along the vector with
        /// its hand along the datum: the vector itself for a hosted family, else the hand crossed
        /// with the vector. For example, a work plane based family with its hand up that must face
        /// along X needs a face whose normal is Y.
        /// </summary>
        public XYZ GetNeededFaceNormal(XYZ vector, FamilyPlacementDatumModel datum)
        {
            XYZ direction = vector.Normalize();
            XYZ normal = datum.HandDirection.CrossProduct(direction);
            return _facesAlongNormal || normal.IsZeroLength() ? direction : normal.Normalize();
        }
    }
}
