/*
 * Code-behind for the wall type info control, which fixes the SmartDetailsWallLink resource
 * culture to en-US before loading its XAML.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Resources.ML;
using System.Globalization;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.Controls
{
    /// <summary>
    /// Interaction logic for WallTypeInfo.xaml
    /// </summary>
    public partial class WallTypeInfo : UserControl
    {
        public WallTypeInfo()
        {
            // The setting is static, so it also applies to every later lookup through
            // SmartDetailsWallLink.
            SmartDetailsWallLink.Culture = new CultureInfo("en-US");
            InitializeComponent();
        }
    }
}
