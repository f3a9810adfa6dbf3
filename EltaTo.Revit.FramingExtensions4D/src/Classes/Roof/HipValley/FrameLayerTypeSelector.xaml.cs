/*
 * Code-behind for a WPF user control whose only logic is the constructor, which builds the
 * XAML-defined visual tree through InitializeComponent.
 */
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.Models;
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
    public FrameLayerTypeSelector ()
    {
        InitializeComponent();
    }
}
