/*
 * Picks the template for the dialog's content by looking up the fixed key
 * FrameSupportPickIntersectingElements from the container, ignoring the item itself. It falls back
 * to DefaultTemplate when the container is not a FrameworkElement, the key is not found or the
 * lookup throws.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.ViewModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.FrameSupport.View.TemplateWindow
{
    public class TreeWindowTabContentTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                var templateName = "FrameSupportPickIntersectingElements";
                if (false == string.IsNullOrWhiteSpace(templateName))
                {
                    var element = container as FrameworkElement;

                    if (null != element)
                    {
                        // TryFindResource searches up the element tree and into application
                        // resources, returning null rather than throwing when the key is absent.
                        var dataTemplate = element.TryFindResource(templateName) as DataTemplate;
                        if (dataTemplate != null)
                        {
                            return dataTemplate;
                        }
                    }
                }
            }
            catch
            {
                // ignored
            }

            return DefaultTemplate;
        }
    }
}
