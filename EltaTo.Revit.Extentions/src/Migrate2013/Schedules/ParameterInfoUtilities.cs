/*
 * Writes ParameterInfo values into the DataRow column that shares the parameter's name, converting
 * the text value to the column's data type. The overload without a column name derives it with
 * GetParameterInfoName and forwards to the full overload, and both copy methods loop over their
 * lists and call that overload once per parameter. For double columns, when the row also carries
 * an element object, the stored number comes from ApiValueDouble converted against the matching
 * Revit parameter rather than from the parsed text. Nothing is written when a value fails to parse
 * or the column's type is not handled.
 */
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.UnitUtilities;

namespace EltaTo.Revit.Extentions.Migrate2013.Schedules
{
    public static class ParameterInfoUtilities
    {
        /// <summary>
        /// Null row or parameter is a no-op; the target column is named after the parameter itself.
        /// </summary>
        public static void SetValueByParameterInfo(ref System.Data.DataRow dr, ParameterInfo pi)
        {
            if (dr != null && pi != null)
            {
                SetValueByParameterInfo(ref dr, ParameterInfo.GetParameterInfoName(pi), pi);
            }
        }

        /// <summary>
        /// Writes only when the row's table already has the column, and dispatches on the column's
        /// exact DataType: string, double or int. Columns of any other type are left untouched.
        /// </summary>
        public static void SetValueByParameterInfo(ref System.Data.DataRow dr, string columnName, ParameterInfo pi)
        {
            if (dr != null && pi != null)
            {
                ElementInfoCS elementHid = null;
                // If the row has no "ZALTEZAElementHid" column or holds another type there, elementHid
                // stays null and doubles are stored as parsed, without unit conversion.
                try
                {
                    elementHid = dr["ZALTEZAElementHid"] as ElementInfoCS;
                }
                catch { }
                if (dr.Table.Columns.Contains(columnName))
                {
                    // Fill the new column with the value of the parameter
                    var columnDataType = dr.Table.Columns[columnName].DataType;
                    if (columnDataType == typeof(string))
                    {
                        dr[columnName] = pi.Value;
                    }
                    else if (columnDataType == typeof(double))
                    {
                        double d = 0;
                        // The parse uses the current culture and acts mainly as a gate: if a Revit
                        // parameter is found below, d is replaced by the converted API value and
                        // the parsed text is not stored.
                        if (double.TryParse(pi.Value, out d))
                        {
                            if (elementHid != null)
                            {
                                Parameter theRevitParameter = elementHid.Element.GetParameter(pi.BuiltinParam);
                                if (theRevitParameter == null)
                                {
                                    // Search then for the equivalent parameter from the Type
                                    theRevitParameter = elementHid.Element.GetObjectTypeAsElement(null).GetParameter(pi.BuiltinParam);
                                }
                                if (theRevitParameter != null)
                                {
                                    // Revit API parameters value is always a double in SI units
                                    d = pi.ApiValueDouble.To_Parameter_Dut(theRevitParameter);
                                }
                            }
                            // Holds the converted value when a Revit parameter was found,
                            // otherwise the plain parsed number.
                            dr[columnName] = d;
                        }
                    }
                    else if (columnDataType == typeof(int))
                    {
                        Int32 i = 0;
                        // Text such as "2.5" fails to parse as an int, so the cell keeps its
                        // previous value.
                        if (Int32.TryParse(pi.Value, out i))
                        {
                            dr[columnName] = i;
                        }
                    }
                }
            }
        }

        #region REFACTORED

        /// <summary>
        /// A null list does nothing; each parameter writes into its own name's column if that
        /// column exists.
        /// </summary>
        public static void CopyFieldsByParametersOnlyNonExistingRefactored(ref System.Data.DataRow newDr2,
            List<ParameterInfo> nonExistingParameters)
        {
            if (nonExistingParameters != null)
            {
                foreach (ParameterInfo nonParameter in nonExistingParameters)
                {
                    SetValueByParameterInfo(ref newDr2, nonParameter);
                }
            }
        }

        /// <summary>
        /// A parameter is written only when allExportParameters holds one with the same name; Find
        /// takes the first match, and the value written is paramWithoutColumn's, not the match's.
        /// An exception on any item ends the loop and is swallowed, so columns written before it
        /// stay set.
        /// </summary>
        public static void CopyFieldsByParametersOnlyNonExistingRefactored(ref System.Data.DataRow newDr2,
             List<ParameterInfo> paramWithoutColumns, List<ParameterInfo> allExportParameters)
        {
            try
            {
                if (paramWithoutColumns != null && allExportParameters != null)
                {
                    foreach (ParameterInfo paramWithoutColumn in paramWithoutColumns)
                    {
                        string nonExistingName = ParameterInfo.GetParameterInfoName(paramWithoutColumn);

                        ParameterInfo param = allExportParameters.Find(x => ParameterInfo.GetParameterInfoName(x) == nonExistingName);

                        if (param != null)
                        {
                            SetValueByParameterInfo(ref newDr2, paramWithoutColumn);
                        }
                    }
                }
            }
            catch { }
        }
        #endregion
    }
}
