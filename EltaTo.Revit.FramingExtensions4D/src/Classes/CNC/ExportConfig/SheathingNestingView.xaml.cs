/*
 * Code-behind for the sheathing nesting user control. It builds the XAML layout and catches any
 * exception from that step, so the constructor does not throw it to the host.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EltaTo.BimCore.Models.Parameters;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

/// <summary>
/// Interaction logic for SheathingNestingView.xaml
/// </summary>
public partial class SheathingNestingView : UserControl
{
    public SheathingNestingView()
    {
        try
        {
            InitializeComponent();
        }
        catch (Exception e)
        {
        }
    }
}
