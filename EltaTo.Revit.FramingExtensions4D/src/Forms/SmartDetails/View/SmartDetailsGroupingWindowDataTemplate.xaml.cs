/*
 * Code-behind class for a XAML resource dictionary; it declares one parameterless constructor
 * whose body is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for SmartDetailsGroupingWindowDataTemplate.xaml
    /// </summary>
    public partial class SmartDetailsGroupingWindowDataTemplate : ResourceDictionary
    {
        public SmartDetailsGroupingWindowDataTemplate()
        {
        }
    }
}
