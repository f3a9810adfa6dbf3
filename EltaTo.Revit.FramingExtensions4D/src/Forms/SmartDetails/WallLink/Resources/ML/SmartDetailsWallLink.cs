namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Resources.ML
{
    /// <summary>
    /// The texts of the wall link controls: the culture they are looked up in.
    /// </summary>
    internal class SmartDetailsWallLink
    {
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
    }
}
