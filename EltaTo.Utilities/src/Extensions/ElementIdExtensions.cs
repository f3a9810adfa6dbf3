using Autodesk.Revit.DB;

namespace EltaTo.Utilities.Extensions
{
    public static class ElementIdExtensions
    {
        /// <summary>
        /// The id's numeric value as a long, whether the host keeps ids as int or as long.
        /// </summary>
        public static long IntOrLong(this ElementId id)
        {
            return id.Value;
        }

        /// <summary>
        /// The id of a stored numeric value (the reverse of IntOrLong).
        /// </summary>
        public static ElementId Create(this long value)
        {
            return new ElementId(value);
        }
    }
}
