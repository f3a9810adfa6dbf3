/*
 * Gives the heading text for a measurement row in WPF by looking up the row's view type in
 * _measureMap and then its measurement type in the table found there. Convert accepts
 * MeasurementDetailsWrapper and NearestElementMeasurementDetailsWrapper; any other value, or any
 * pair the tables lack, yields null because the lookup exception is swallowed. ConvertBack throws.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Windows.Data;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule.Enumerations;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Converter.Text
{
    public class MeasurementTypeTextConverter : IValueConverter
    {
        readonly Dictionary<ElementViewType, Dictionary<MeasurementType, string>> _measureMap = null;

        /// <summary>
        /// Field initializers run before the constructor body, so these localized strings are
        /// already set when the tables are filled.
        /// </summary>
        private string _width = Ac.Mui.Localization.GetString("labelMeasureWidthPosition", "Measure Width/Position.");
        private string _height = Ac.Mui.Localization.GetString("labelMeasureHeightPosition", "Measure Height/Position.");
        private string _length = Ac.Mui.Localization.GetString("labelMeasureLengthPosition", "Measure Length/Position.");
        private string _diagonalTotal = Ac.Mui.Localization.GetString("labelMeasure", "Measure");

        public MeasurementTypeTextConverter()
        {
            // Shared by the point-based model, framing section, curve-based and framing views;
            // each type is worded after its own name, while InteropertyLengthPosition reads as
            // height.
            var modTable = new Dictionary<MeasurementType, string>()
            {
                 { MeasurementType.WidthPosition, _width},
                 { MeasurementType.Height, _height},
                 { MeasurementType.LengthPosition, _length },
                 { MeasurementType.DiagonalTotal, _diagonalTotal},
                 { MeasurementType.InteropertyLengthPosition, _height},
            };

            // Differs from modTable only in wording WidthPosition as length.
            var elevationTable = new Dictionary<MeasurementType, string>()
            {
                 { MeasurementType.WidthPosition, _length},
                 { MeasurementType.Height, _height},
                 { MeasurementType.LengthPosition, _length },
                 { MeasurementType.DiagonalTotal, _diagonalTotal},
                 { MeasurementType.InteropertyLengthPosition, _height},
            };

            // Differs from modTable only in wording Height as length, so Height in the point-based
            // plain view shows the _length label.
            var plainTable = new Dictionary<MeasurementType, string>()
            {
                 { MeasurementType.WidthPosition, _width},
                 { MeasurementType.Height, _length},
                 { MeasurementType.LengthPosition, _length },
                 { MeasurementType.DiagonalTotal, _diagonalTotal},
                 { MeasurementType.InteropertyLengthPosition, _height},
            };


            _measureMap = new Dictionary<ElementViewType, Dictionary<MeasurementType, string>>()
            {
                { ElementViewType.PointBasedElevation, elevationTable},
                { ElementViewType.PointBasedPlain, plainTable},
                { ElementViewType.PointBasedModel, modTable},
                { ElementViewType.FramingSection, modTable},
                { ElementViewType.CurveBased, modTable},
                { ElementViewType.Framing, modTable},
            };
        }



        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is MeasurementDetailsWrapper mdw)
                {
                    // A view type absent from _measureMap, or a measurement type absent from its
                    // table, throws KeyNotFoundException, which the empty catch turns into null.
                    return _measureMap[mdw.ViewType][mdw.MeasurementType];
                }
                else if (value is NearestElementMeasurementDetailsWrapper nemdw)
                {
                    return _measureMap[nemdw.ViewType][nemdw.MeasurementType];
                }
            }
            catch { }
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
