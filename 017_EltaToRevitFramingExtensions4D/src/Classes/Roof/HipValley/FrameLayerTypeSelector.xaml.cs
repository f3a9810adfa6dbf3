using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.BasicGeometryVisualization.Models;
using EltaTo.GeometryAnalyzer.BasicGeometryVisualization.Presenters;
using EltaTo.GeometryAnalyzer.BasicGeometryVisualization.ValueProviders;
using EltaTo.GeometryAnalyzer.Models;
using EltaTo.GeometryAnalyzer.Models.Configs;
using EltaTo.GeometryAnalyzer.Services.DataGetters;
using EltaTo.GeometryAnalyzer.Visualization.Presenters;
using EltaTo.GeometryAnalyzer.ViusalDebugger.Visualization.Models;
using EltaTo.Wpf.Styles.Themes.LightTheme.v2;
using Autodesk.Revit.DB;
using HelixToolkit.Wpf;
using System.Windows.Controls;
using System.Windows.Media.Media3D;
using EltaTo.ElementUtils;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley;

/// <summary>
/// Interaction logic for FrameLayerTypeSelector.xaml
/// </summary>
public partial class FrameLayerTypeSelector : UserControl
{
    /// <summary>
    /// The label and combo box are public so that the hosting code can fill them directly.
    /// </summary>
    public FrameLayerTypeSelector ()
    {
        InitializeComponent();
    }
}
