/*
 * Decides for a WPF binding whether a measure rule may be included in a total. Convert casts the
 * bound value to MeasureRuleWrapper and returns false for a category in the disable set, switching
 * the rule's IncludeIntoTotal off as it does so; any other category gives true. ConvertBack
 * throws, so only one-way bindings work.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Enabled
{
    public class CanBeIncludedToTotalConverter : IValueConverter
    {
        /// <summary>
        /// Category ids are held as long to match the rule's Category; the constructor adds Levels
        /// and nothing else.
        /// </summary>
        private HashSet<long> _categoriesToDisableInclude;

        public CanBeIncludedToTotalConverter()
        {
            _categoriesToDisableInclude = new HashSet<long>();
            _categoriesToDisableInclude.Add((long)Autodesk.Revit.DB.BuiltInCategory.OST_Levels);
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var measureRule = (MeasureRuleWrapper)value;
          
            if (_categoriesToDisableInclude.Contains(measureRule.Category))
            {
                measureRule.CommonMeasureDetails.IncludeIntoTotal = false;
                return false;
            }

            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
