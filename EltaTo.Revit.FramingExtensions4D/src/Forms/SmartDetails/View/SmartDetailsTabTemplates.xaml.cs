/*
 * Code-behind class for a XAML resource dictionary, declaring only a parameterless constructor
 * with an empty body.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for SmartDetailsTabTemplates.xaml
    /// </summary>
    public partial class SmartDetailsTabTemplates : ResourceDictionary
    {
        public SmartDetailsTabTemplates()
        {
        }
    }
}
