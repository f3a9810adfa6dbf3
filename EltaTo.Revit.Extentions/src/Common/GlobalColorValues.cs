using System.Drawing;

namespace EltaTo.Revit.Extentions.Common
{
    /// <summary>
    /// The colours that tell the kinds of parameters apart in the parameter lists.
    /// </summary>
    public static class GlobalColorValues
    {
        public static Color Color_FamilyParameter = Color.LightYellow;
        public static Color Color_typeParameter = Color.LightBlue;
        public static Color Color_sharedParameter = Color.PaleGreen;
    }
}
