/*
 * Code-behind type for a WPF resource dictionary of numbering setup tab templates.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View
{
    public class NumberingSetupTabTemplates : ResourceDictionary
    {
        public NumberingSetupTabTemplates()
        {
        }
    }
}
