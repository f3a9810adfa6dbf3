using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common
{
    public static class InsertDirectionExtensions
    {
        /// <summary>
        /// LeftToRight returns the negated vector and every other value returns it unchanged, so
        /// callers get the opposite of the wall's left-to-right axis for that member.
        /// </summary>
        public static XYZ PickDirection(this InsertDirection enu, XYZ leftToRightDirection)
        {
            return enu == InsertDirection.LeftToRight ? leftToRightDirection.Negate() : leftToRightDirection;
        }
    }
}
