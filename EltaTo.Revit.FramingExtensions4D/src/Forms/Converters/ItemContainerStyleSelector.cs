/*
 * Chooses a container style for each RuleParameter item: ComoboxStyle when the item has at least
 * one KeyValues entry, and DefaultStyle otherwise. Both styles are assigned through the
 * properties, usually from XAML.
 */
using EltaTo.Revit.Extentions.Common.Serializations.RuleParameters;
using System.Windows;
using System.Windows.Controls;
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class ItemContainerStyleSelector : StyleSelector
    {
        public Style ComoboxStyle { get; set; }
        public Style DefaultStyle { get; set; }
        public override Style SelectStyle(object item, DependencyObject container)
        {
            RuleParameter comboboxParam = item as RuleParameter;
            if (comboboxParam.KeyValues != null && comboboxParam.KeyValues.Count > 0)
            {
                return ComoboxStyle;
            }
            else
            {
                // A null KeyValues list also falls back to DefaultStyle.
                return DefaultStyle;
            }
        }
    }
}
