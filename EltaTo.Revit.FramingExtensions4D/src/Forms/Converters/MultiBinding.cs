/*
 * Multi-value converter that removes from the first bound value, a List of KeyValue, every entry
 * whose Tag matches the text of a frame type disabled in GLOBAL_SETTINGS. The cast keeps the same
 * list object, so the list is changed in place and its owner also loses those entries.
 */
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Data;
using System.Windows.Markup;
namespace EltaTo.Revit.FramingExtensions4D.Forms.Converters
{
    public class MultiBinding : MarkupExtension, IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                List<KeyValue> configs = values[0] as List<KeyValue>;
                if (configs != null)
                {
                    // Each disabled type is compared by its ToString text, so a Tag has to equal
                    // that text exactly for the entry to be removed.
                    GLOBAL_SETTINGS.GetDisabledFrameTypes().ForEach(dis =>
                    {
                        configs.RemoveAll(x => x.Tag == dis.ToString());
                    });
                }
                // When values[0] is not a List of KeyValue, configs is null and null is returned;
                // the code below runs only after an exception.
                return configs;
            }
            catch { }
            // After an exception, a null array gives null, and otherwise the first value is
            // returned unfiltered.
            if (values == null)
            {
                return null;
            }
            return values.FirstOrDefault();
        }
        public object[] ConvertBack(object value, Type[] targetTypes,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException("Not implemented");
        }
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
