namespace EltaTo.Revit.Extentions.Properties
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                {
                    resourceMan = new global::System.Resources.ResourceManager("EltaTo.Revit.Extentions.Properties.Resources", typeof(Resources).Assembly);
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

        internal static global::System.Drawing.Bitmap _Blank128
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("_Blank128", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap AddRemoveColumns16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("AddRemoveColumns16", resourceCulture); }
        }

        internal static string ApplicationData_ProductG51
        {
            get { return ResourceManager.GetString("ApplicationData_ProductG51", resourceCulture); }
        }

        internal static string ApplicationData_SubProductG51
        {
            get { return ResourceManager.GetString("ApplicationData_SubProductG51", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap errorIcon
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("errorIcon", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ExporttoExcel16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ExporttoExcel16", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap ImportfromExcel16
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("ImportfromExcel16", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap LockIcon24x24
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LockIcon24x24", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap LockIcon32x32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("LockIcon32x32", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap menuArrow
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("menuArrow", resourceCulture); }
        }

        internal static string mlGrossBuilding
        {
            get { return ResourceManager.GetString("mlGrossBuilding", resourceCulture); }
        }

        internal static string mlHeight
        {
            get { return ResourceManager.GetString("mlHeight", resourceCulture); }
        }

        internal static string mlLength
        {
            get { return ResourceManager.GetString("mlLength", resourceCulture); }
        }

        internal static string mlParametersEndExtension
        {
            get { return ResourceManager.GetString("mlParametersEndExtension", resourceCulture); }
        }

        internal static string mlParametersStartExtension
        {
            get { return ResourceManager.GetString("mlParametersStartExtension", resourceCulture); }
        }

        internal static string mlWidth
        {
            get { return ResourceManager.GetString("mlWidth", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap next
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("next", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap PCsEC
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PCsEC", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap PCsEC1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PCsEC1", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap PCsEC2
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PCsEC2", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap PictureBox2_Image
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("PictureBox2_Image", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap previous
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("previous", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap RecommendedUpdate
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("RecommendedUpdate", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap RecommendedUpdate32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("RecommendedUpdate32", resourceCulture); }
        }

        internal static string SoftwareName
        {
            get { return ResourceManager.GetString("SoftwareName", resourceCulture); }
        }

        internal static string tableStyle
        {
            get { return ResourceManager.GetString("tableStyle", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap Top__1__11
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("Top__1__11", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap UnLockIcon24x30
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("UnLockIcon24x30", resourceCulture); }
        }

        internal static global::System.Drawing.Bitmap UnLockIcon32x32
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("UnLockIcon32x32", resourceCulture); }
        }
    }
}
