/*
 * A WPF ValidationRule that accepts only numbers greater than zero and keeps the last parsed
 * number in DoubleValue. A plain numeric value is tried first. Text that Convert cannot read is
 * then parsed as a length in the units of the Revit document given in projectDocument.
 */
#region Namespaces

using System;
using System.Globalization;
using System.Windows.Controls;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using Ac.Mui;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ValidationDouble : ValidationRule
    {
        #region OTHER VARIABLES

        private double doubleValue;

        #endregion

        #region USER DEFINED VARIABLES

        /// <summary>
        /// Used only when it holds a Revit Document; anything else reaches the unit conversion as
        /// null.
        /// </summary>
        public object projectDocument { get; set; }

        #endregion

        public ValidationDouble()
        {
        }

        #region GET SET METHODS

        public double DoubleValue
        {
            get { return doubleValue; }
            set { doubleValue = value; }
        }

        #endregion

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, Localization.GetString("messageEnterRealNumber"));
            }

            try
            {
                var projDoc = projectDocument as Autodesk.Revit.DB.Document;
                doubleValue = Convert.ToDouble(value);

                if (doubleValue <= 0)
                {
                    return new ValidationResult(false, Localization.GetString("messageEnterRealNumberGreaterThan"));
                }

                return new ValidationResult(true, null);
            }
            catch
            {
                try
                {
                    var projDoc = projectDocument as Autodesk.Revit.DB.Document;
                    // This fallback handles text that Convert rejects; any failure here is
                    // reported as not a real number.
                    var stringValue = value.ToString();
                    bool valueInFeet = true;
                    var doubleValue = MyUnit.ConvertLengthToApiFromVisibleStringValue(stringValue, projDoc, ref valueInFeet);

                    this.doubleValue = Convert.ToDouble(doubleValue);

                    if (this.doubleValue <= 0)
                    {
                        return new ValidationResult(false, Localization.GetString("messageEnterRealNumberGreaterThan"));
                    }

                    return new ValidationResult(true, null);
                }
                catch
                {
                    return new ValidationResult(false, Localization.GetString("messageEnterRealNumber"));
                }
            }
        }
    }
}
