/*
 * Picks the tree's item template: a UniformatEntry, matched through the OmniClassEntry alias, gets
 * the HierarchicalDataTemplate keyed "UniformatEntryTemplate" found from the container, and any
 * other item gets an empty DataTemplate.
 */
using System.Windows;
using System.Windows.Controls;
using EltaTo.TreeListViewControl;
using OmniClassEntry = EltaTo.Revit.Extentions.UniformatClasificationReader.UniformatEntry;

namespace EltaTo.Revit.Extentions.UniformatClasificationReader.WPF
{
    public class TemplateSelectorForOmni : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            try
            {
                if (container is FrameworkElement element && item is OmniClassEntry)
                {
                    if (element.TryFindResource("UniformatEntryTemplate") is HierarchicalDataTemplate t)
                    {
                        return t;
                    }
                }
            }
            catch
            {
            }

            // Also returned when the resource is missing or not hierarchical, or when the lookup
            // throws.
            return new DataTemplate();
        }
    }
}
