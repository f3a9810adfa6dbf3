/*
 * Code-behind for the sheathing nailing UserControl. Its constructor only loads the XAML through
 * InitializeComponent, and it catches any exception from that load so that construction still
 * completes.
 */
using Ac.Mui;
using EltaTo.Common.Filtering.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.ExportConfig;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using Microsoft.Win32;
using System;

using System.CodeDom;
using System.Windows;
using System.Windows.Controls;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    /// Interaction logic for SheatingNailingView.xaml
    /// </summary>
    public partial class SheatingNailingView : UserControl
    {
        #region Constructors
        public SheatingNailingView()
        {
            #region Error handling
            try
            {
                #region Init component
                InitializeComponent();
                #endregion
            }
            catch(Exception) { }
            #endregion
        }

        #endregion


    }
}
