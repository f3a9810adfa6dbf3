using System.Windows;

namespace EltaTo.Revit.FramingExtensions4D
{
    /// <summary>
    /// Gives a tree configuration window the resource dictionaries of the tab templates: a tab
    /// shows the data template whose key is its TAG, looked up in the window's resources.
    /// </summary>
    public static class TreeConfigWindowHelper
    {
        private const string ComponentUri = "pack://application:,,,/EltaTo.Revit.FramingExtensions4D;component/";

        private static readonly string[] TemplateDictionaries =
        {
            "Forms/SmartDetails/View/TabTemplates.xaml",
            "Forms/SmartDetails/View/SmartDetailsTabTemplates.xaml",
            "Forms/SmartDetails/View/SmartConnectionsTabTemplates.xaml",
            "Forms/SmartDetails/View/GroupsDataTemplates.xaml",
            "Classes/CNC/ExportConfig/AdvancedSettingsTabTemplates.xaml",
            "Classes/Joins/CustomFramingJoins/ViewModel/CustomJoinVmTabTemplates.xaml",
            "Classes/Roof/HipValley/HipValleyConfigVmTabTemplates.xaml",
            "Classes/Framing/FramingServices/FrameSupport/View/FrameSupportTemplates.xaml",
        };

        private static readonly string[] TrussNumberingTemplateDictionaries =
        {
            "TrussRT/TrussMemberMark/View/TrussMemberMarkTabTemplates.xaml",
        };

        public static void SetTemplateDictionaries(FrameworkElement window)
        {
            MergeDictionaries(window, TemplateDictionaries);
        }

        /// <summary>
        /// The templates of the truss member numbering tabs, added to those of
        /// SetTemplateDictionaries.
        /// </summary>
        public static void SetTrussNumberingTemplateDictionaries(FrameworkElement window)
        {
            MergeDictionaries(window, TrussNumberingTemplateDictionaries);
        }

        private static void MergeDictionaries(FrameworkElement window, string[] paths)
        {
            foreach (var path in paths)
            {
                window.Resources.MergedDictionaries.Add(new ResourceDictionary { Source = new Uri(ComponentUri + path, UriKind.Absolute) });
            }
        }
    }
}
