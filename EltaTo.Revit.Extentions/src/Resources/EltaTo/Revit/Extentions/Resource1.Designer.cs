namespace EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resource1
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resource1()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("EltaTo.Revit.Extentions.Resources.EltaTo.Revit.Extentions.Resource1", typeof(Resource1).Assembly);
                }
                return resourceMan;
            }
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static string globalCaption0DecPlaces
        {
            get { return ResourceManager.GetString("globalCaption0DecPlaces", resourceCulture); }
        }

        internal static string globalCaption1DecPlaces
        {
            get { return ResourceManager.GetString("globalCaption1DecPlaces", resourceCulture); }
        }

        internal static string globalCaption2DecPlaces
        {
            get { return ResourceManager.GetString("globalCaption2DecPlaces", resourceCulture); }
        }

        internal static string globalCaptionAngle
        {
            get { return ResourceManager.GetString("globalCaptionAngle", resourceCulture); }
        }

        internal static string globalCaptionAssemblyDescription
        {
            get { return ResourceManager.GetString("globalCaptionAssemblyDescription", resourceCulture); }
        }

        internal static string globalCaptionCompass
        {
            get { return ResourceManager.GetString("globalCaptionCompass", resourceCulture); }
        }

        internal static string globalCaptionCompass16Point
        {
            get { return ResourceManager.GetString("globalCaptionCompass16Point", resourceCulture); }
        }

        internal static string globalCaptionCompass8Point
        {
            get { return ResourceManager.GetString("globalCaptionCompass8Point", resourceCulture); }
        }

        internal static string globalCaptionHostTypeAssemblyCode
        {
            get { return ResourceManager.GetString("globalCaptionHostTypeAssemblyCode", resourceCulture); }
        }

        internal static string globalCaptionHostTypeDescription
        {
            get { return ResourceManager.GetString("globalCaptionHostTypeDescription", resourceCulture); }
        }

        internal static string globalCaptionHostTypeFireRating
        {
            get { return ResourceManager.GetString("globalCaptionHostTypeFireRating", resourceCulture); }
        }

        internal static string globalCaptionHostTypeManufacturer
        {
            get { return ResourceManager.GetString("globalCaptionHostTypeManufacturer", resourceCulture); }
        }

        internal static string globalCaptionIncludeAngle
        {
            get { return ResourceManager.GetString("globalCaptionIncludeAngle", resourceCulture); }
        }

        internal static string globalCaptionIncludeCompass
        {
            get { return ResourceManager.GetString("globalCaptionIncludeCompass", resourceCulture); }
        }

        internal static string globalCaptionPreview
        {
            get { return ResourceManager.GetString("globalCaptionPreview", resourceCulture); }
        }

        internal static string globalCaptionPreviewSettings
        {
            get { return ResourceManager.GetString("globalCaptionPreviewSettings", resourceCulture); }
        }

        internal static string labelUnitSymbol
        {
            get { return ResourceManager.GetString("labelUnitSymbol", resourceCulture); }
        }

        internal static string menuItemCalculateOrientationConf
        {
            get { return ResourceManager.GetString("menuItemCalculateOrientationConf", resourceCulture); }
        }

        internal static string menuItemReplaceNestedType
        {
            get { return ResourceManager.GetString("menuItemReplaceNestedType", resourceCulture); }
        }
    }
}
