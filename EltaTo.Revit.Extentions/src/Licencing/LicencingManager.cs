namespace EltaTo.Revit.Extentions.Licencing
{
    /// <summary>
    /// How the add-ins show their licence to the user.
    /// </summary>
    public static class LicencingManager
    {
        /// <summary>
        /// Whether the product's about box offers the button that manages the licence.
        /// </summary>
        public static bool ShowLicButton = true;
    }
}
