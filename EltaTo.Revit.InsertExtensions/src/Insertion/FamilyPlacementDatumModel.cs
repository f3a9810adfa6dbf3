using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// The direction a family's hand (its X axis) takes where it is placed.
    /// </summary>
    public class FamilyPlacementDatumModel
    {
        private FamilyPlacementDatumModel(XYZ handDirection)
        {
            HandDirection = handDirection;
        }

        public XYZ HandDirection { get; }

        /// <summary>
        /// On vertical MEP a detail's hand runs up along the MEP curve, the direction it is given
        /// along the host.
        /// </summary>
        public static FamilyPlacementDatumModel GetVerticalMepHand()
        {
            return new FamilyPlacementDatumModel(XYZ.BasisZ);
        }
    }
}
