/*
 * Code-behind for a configuration view user control. Its constructor runs Preloader.Load and then
 * builds its XAML, and any exception from either step is caught and discarded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using EltaTo.Wpf.Preload;

namespace EltaTo.CommonControls.UI.TreeConfiguration
{
    public partial class TreeConfigConfigurationsView : UserControl
    {
        public TreeConfigConfigurationsView()
        {
            try
            {
                Preloader.Load();

                InitializeComponent();
            }
            catch (Exception)
            {
            }

            
        }
    }
}
