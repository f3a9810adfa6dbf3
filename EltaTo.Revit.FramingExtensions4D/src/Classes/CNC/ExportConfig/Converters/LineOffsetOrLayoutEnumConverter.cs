/*
 * Two-way WPF converter for a nailing line setting that holds either a length or a
 * NailingLinePosition. Numbers are shown as lengths in the units of the Revit document held in
 * Doc, and enum values as their descriptions. Going back, text is first read as a length and
 * otherwise matched against those descriptions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using EltaTo.Revit.FramingExtensions4D.Classes.Parts.PartAnalysis.CncNailing;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;

// ReSharper disable SpecifyACultureInStringConversionExplicitly

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig.Converters
{
    public class LineOffsetOrLayoutEnumConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Keys are lower-cased descriptions, so ConvertBack matching ignores case. UserValue is
        /// left out, so its description never maps back.
        /// </summary>
        private readonly Dictionary<string, NailingLinePosition> _linePositions;

        public LineOffsetOrLayoutEnumConverter()
        {
            _linePositions = new Dictionary<string, NailingLinePosition>();
            foreach (var value in Enum.GetValues(typeof(NailingLinePosition)))
            {
                if (Equals(value, NailingLinePosition.UserValue)) continue;
                // Add throws if two members share a description after lower-casing, which fails
                // construction.
                _linePositions.Add(EnumHellper.GetDescription(value as Enum).ToLower(), (NailingLinePosition)value);
            }
        }

        /// <summary>
        /// Must hold a Revit Document for numbers to be shown; otherwise a numeric value comes out
        /// as "0".
        /// </summary>
        public object Doc { get; set; }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                if (value != null && value != DependencyProperty.UnsetValue)
                {
                    double dVal = 0;
                    // A boxed enum's ToString gives its member name, which does not parse, so enum
                    // values take the else branch.
                    if (double.TryParse(value.ToString(), out dVal))
                    {
                        if (Doc is Document doc) return MyUnit.ConvertLengthFromApiToVisibleStringValue(dVal, doc);
                    }
                    else
                        return EnumHellper.GetDescription((NailingLinePosition)value);
                }
            }
            catch
            {
                // ignored
            }

            // Reached on null, on UnsetValue, on a number without a Document, or when the enum
            // cast throws.
            return "0";
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            try
            {
                string str = value.ToString();
                var isParsed = false;
                var doubleVal = MyUnit.ConvertLengthToApiFromVisibleStringValue(str, Doc as Document, ref isParsed);
                if (isParsed) return doubleVal;
                //get enum value from custom description
                if (_linePositions.ContainsKey(str.Trim().ToLower())) return _linePositions[str.Trim().ToLower()];
            }
            catch
            {
                // ignored
            }

            // Int 0 is returned when the text is neither a length nor a known description, or when
            // a null value makes ToString throw.
            return 0;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
