/*
 * Code-behind for a WPF resource dictionary of tab templates; it adds nothing beyond construction.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.CommonControls.UI;
using System.Windows;
using System.Windows.Controls;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.HipValley
{
    public partial class HipValleyConfigVmTabTemplates : ResourceDictionary
    {
        public HipValleyConfigVmTabTemplates()
        {
        }
    }
}
