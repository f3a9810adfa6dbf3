/*
 * Declares the partial class AdvancedSettingsTabTemplates with a parameterless constructor whose
 * body is empty and performs no setup.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.CommonControls.UI.ItemsMapping.TwoTextBoxMapping;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig
{
    /// <summary>
    ///     Логика взаимодействия для AdvancedSettingsTabTemplates.xaml
    /// </summary>
    public partial class AdvancedSettingsTabTemplates
    {
        public AdvancedSettingsTabTemplates()
        {
        }
    }
}
