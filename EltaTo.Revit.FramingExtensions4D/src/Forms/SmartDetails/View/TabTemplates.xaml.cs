using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.View
{
    /// <summary>
    /// Interaction logic for TabTemplates.xaml
    /// </summary>
    public partial class TabTemplates : ResourceDictionary
    {
        /// <summary>
        /// Code-behind for the shared tab resource dictionary; no behaviour.
        /// </summary>
        public TabTemplates()
        {
        }
    }
}
