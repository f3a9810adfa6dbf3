using System;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.UnitUtilities
{
    /// <summary>
    /// A parameter's value in internal units turned into the unit the document shows it in.
    /// </summary>
    public static class ParameterUnitsExtensionMethods
    {
        /// <summary>
        /// The value converted to the unit the document shows the parameter's kind of value in.
        /// </summary>
        public static double To_Parameter_Dut(this double value, Parameter parameter)
        {
            var format = DisplayFormat(parameter);
            return format == null ? value : UnitUtils.ConvertFromInternalUnits(value, format.GetUnitTypeId());
        }

        /// <summary>
        /// A value in the unit the document shows the parameter's kind of value in, converted to
        /// internal units: the inverse of To_Parameter_Dut.
        /// </summary>
        public static double Parameter_DUT_ToApi(this double value, Parameter parameter)
        {
            var format = DisplayFormat(parameter);
            return format == null ? value : UnitUtils.ConvertToInternalUnits(value, format.GetUnitTypeId());
        }

        /// <summary>
        /// The parameter's value in its display unit; when property is set it is also rounded to
        /// the display accuracy of the project's units.
        /// </summary>
        public static double CovertFromApiWithRounding(this Parameter parameter, bool property)
        {
            double value = parameter.AsDouble().To_Parameter_Dut(parameter);
            var format = DisplayFormat(parameter);
            if (property && format != null && format.Accuracy > 0)
            {
                value = Math.Round(value / format.Accuracy) * format.Accuracy;
            }
            return value;
        }

        private static FormatOptions DisplayFormat(Parameter parameter)
        {
            var dataType = parameter.Definition?.GetDataType();
            if (parameter.Element?.Document == null || dataType == null)
            {
                return null;
            }
            return parameter.Element.Document.GetUnits().GetFormatOptions(dataType);
        }
    }
}
