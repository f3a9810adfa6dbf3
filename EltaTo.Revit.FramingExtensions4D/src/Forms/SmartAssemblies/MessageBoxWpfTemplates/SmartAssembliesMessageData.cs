/*
 * Data for a smart-assembly message box template: a background brush, a text brush that is black
 * unless set, a Tag starting as "0", a name flag that is true by default, a SaveAsViewModel and
 * six text slots from Zero to Five. BackgroundBrush and Tag are public fields rather than
 * properties, and WPF data binding reads only properties.
 */
using System.Windows.Media;
using EltaTo.Wpf.Styles.Utilities;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.MessageBoxWpfTemplates
{
    public class SmartAssembliesMessageData
    {
        public Brush BackgroundBrush;
        private Brush _textColor = ColorUtils.SolidColorBrushFromColor(Colors.Black);
        public Brush TextColor { get => _textColor; set => _textColor = value; }

        public string Tag = "0";

        private bool _assemblyNameCanBeSetToDesired = true;

        public bool AssemblyNameCanBeSetToDesired { get => _assemblyNameCanBeSetToDesired; set => _assemblyNameCanBeSetToDesired = value; }

        public SaveAsViewModel SaveAsViewModel { get; set; }

        private string _zero;
        private string _one;
        private string _two;
        private string _three;
        private string _four;
        private string _five;

        public string Zero { get => _zero; set => _zero = value; }
        public string One { get => _one; set => _one = value; }
        public string Two { get => _two; set => _two = value; }
        public string Three { get => _three; set => _three = value; }
        public string Four { get => _four; set => _four = value; }
        public string Five { get => _five; set => _five = value; }
    }
}
