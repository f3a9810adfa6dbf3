using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public static class InsertDirectionExtensions
    {
        /// <summary>
        /// Left returns the negated vector and every other value returns it unchanged, so callers
        /// get the opposite of the wall's left-to-right axis only for Left.
        /// </summary>
        public static XYZ PickDirection(this InsertDirection enu, XYZ leftToRightDirection)
        {
            return enu == InsertDirection.Left ? leftToRightDirection.Negate() : leftToRightDirection;
        }
    }
}
