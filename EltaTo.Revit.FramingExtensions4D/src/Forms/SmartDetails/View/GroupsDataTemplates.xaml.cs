/*
 * Code-behind class for a XAML resource dictionary, with one parameterless constructor that has an
 * empty body.
 */
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for GroupsDataTemplates.xaml
    /// </summary>
    public partial class GroupsDataTemplates : ResourceDictionary
    {
        public GroupsDataTemplates()
        {
        }
    }
}
