/*
 * Code-behind class for the FrameOverrideTemplates resource dictionary, with an empty constructor
 * that does no setup of its own.
 */
using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Types.TypesOverride.View
{
    /// <summary>
    /// Interaction logic for FrameOverrideTemplates.xaml
    /// </summary>
    public partial class FrameOverrideTemplates : ResourceDictionary
    {
        public FrameOverrideTemplates()
        {
        }
    }
}
