/*
 * Partial class behind a WPF resource dictionary; the constructor adds no setup of its own.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    public partial class CustomJoinVmTabTemplates : ResourceDictionary
    {
        public CustomJoinVmTabTemplates()
        {
        }
    }
}
