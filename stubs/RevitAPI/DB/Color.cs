// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.Color, an RGB colour.
namespace Autodesk.Revit.DB
{
    /// <summary>
    /// An RGB colour; only the three-channel constructor makes IsValid true.
    /// </summary>
    public class Color : APIObject
    {
        public Color(byte red, byte green, byte blue)
        {
            Red = red;
            Green = green;
            Blue = blue;
            IsValid = true;
        }

        private Color()
        {
        }

        public static Color InvalidColorValue => new Color();

        public byte Red { get; }

        public byte Green { get; }

        public byte Blue { get; }

        public bool IsValid { get; }
    }
}
