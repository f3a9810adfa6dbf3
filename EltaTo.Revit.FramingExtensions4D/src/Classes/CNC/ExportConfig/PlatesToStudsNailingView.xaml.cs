/*
 * Code-behind for the plates-to-studs nailing view. The only member is the constructor, which
 * loads the XAML layout; no filter handling lives here, because MembersFilter carries its own
 * command for that.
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
    /// Interaction logic for PlatesToStudsNailingView.xaml
    /// </summary>
    public partial class PlatesToStudsNailingView : UserControl
    {
        public PlatesToStudsNailingView()
        {
            InitializeComponent();
        }
         
    }
}
