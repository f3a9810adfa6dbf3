using System.Windows;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View.TemplateWindow;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View
{
    /// <summary>
    ///     Interaction logic for FrameSupportTemplates.xaml
    /// </summary>
    public partial class FrameSupportTemplates
    {
    }
}
