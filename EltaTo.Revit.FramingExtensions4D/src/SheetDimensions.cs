using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D
{
    /// <summary>
    /// The size of one sheathing sheet: its length, laid along the frame's left-to-right
    /// direction, and its width, up the frame. A missing size reads as the default asked for.
    /// </summary>
    public class SheetDimensions
    {
        public double? Length { get; set; }

        public double? Width { get; set; }

        public double GetLength(double defaultValue) => Length ?? defaultValue;

        public double GetWidth(double defaultValue) => Width ?? defaultValue;

        /// <summary>
        /// A piece of that height and length can be cut from one sheet: its length within the
        /// sheet's length and its height within the sheet's width. A sheet without both sizes
        /// allows nothing.
        /// </summary>
        public bool AllowsDimensions(double height, double length)
        {
            double sheetLength = GetLength(0d);
            double sheetWidth = GetWidth(0d);
            return sheetLength.IsMoreThenZero() && sheetWidth.IsMoreThenZero() &&
                   length.IsLessOrEqual(sheetLength) && height.IsLessOrEqual(sheetWidth);
        }
    }
}
