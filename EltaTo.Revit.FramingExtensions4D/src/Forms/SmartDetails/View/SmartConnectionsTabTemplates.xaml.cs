/*
 * Code-behind class for a XAML resource dictionary; its one parameterless constructor has an empty
 * body and sets nothing up.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for SmartConnectionsTabTemplates.xaml
    /// </summary>
    public partial class SmartConnectionsTabTemplates : ResourceDictionary
    {
        public SmartConnectionsTabTemplates()
        {
        }
    }
}
