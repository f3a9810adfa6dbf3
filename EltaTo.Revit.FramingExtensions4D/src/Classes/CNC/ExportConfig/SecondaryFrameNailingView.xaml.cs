/*
 * Code-behind for the secondary frame nailing view. Its only member is the constructor, which
 * loads the XAML layout; everything the view shows is defined in that markup.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for SecondaryFrameNailingView.xaml
    /// </summary>
    public partial class SecondaryFrameNailingView : UserControl
    {
        public SecondaryFrameNailingView()
        {
            InitializeComponent();
        }
    }
}
