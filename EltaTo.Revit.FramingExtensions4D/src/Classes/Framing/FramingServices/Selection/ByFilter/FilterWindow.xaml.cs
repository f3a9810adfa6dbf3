/*
 * Code-behind for the filter dialog; its rules come from the DataContext set by whoever opens it.
 */
using System.Windows;
using EltaTo.BimCore.Filtering;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Wpf.Preload;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;

public partial class FilterWindow : System.Windows.Window
{
    public FilterWindow()
    {
        // Preloading runs before InitializeComponent.
        Preloader.Load();
        InitializeComponent();

    }
}
