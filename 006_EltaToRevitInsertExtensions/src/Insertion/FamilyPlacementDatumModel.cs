using Autodesk.Revit.DB;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    /// <summary>
    /// One of a family's own axes as it is placed: X its hand, Y its facing, Z its normal.
    /// </summary>
    public class FamilyPlacementDatumModel
    {
        private FamilyPlacementDatumModel(XYZ axis)
        {
            Axis = axis;
        }

        public XYZ Axis { get; }

        /// <summary>
        /// On vertical MEP a detail turns its hand toward the element it connects to.
        /// </summary>
        public static FamilyPlacementDatumModel GetVerticalMepHand()
        {
            return new FamilyPlacementDatumModel(XYZ.BasisX);
        }
    }
}
