namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC
{
    /// <summary>
    /// Unit conversions of the CNC settings, whose defaults are given in centimetres and kept in
    /// the host's feet.
    /// </summary>
    public static class Utils
    {
        public static double ConvertCm2Feet(double centimetres)
        {
            return centimetres / 30.48;
        }
    }
}
