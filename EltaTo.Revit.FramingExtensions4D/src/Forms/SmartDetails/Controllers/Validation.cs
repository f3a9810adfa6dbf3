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
    public class Validation : ValidationRule
    {
        #region USER DEFINED VARIABLES

        public object projectDocument { get; set; }

        #endregion

        #region OTHER VARIABLES

        private int integerValue;

        #endregion

        public Validation()
        {
        }

        #region GET SET METHODS

        public int IntegerValue
        {
            get { return integerValue; }
            set { integerValue = value; }
        }

        #endregion

        public bool IsInt32(double value)
        {
            // A fractional value fails the first test; the range tests guard the cast, which is
            // undefined in value outside the Int32 range.
            return value == (int) value
                   && value <= Int32.MaxValue
                   && value >= Int32.MinValue;
        }

        /// <summary>
        /// Plain numbers are tried first; anything Convert cannot read falls back to parsing as a
        /// length in the document's display units.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            //Refer section "Specifying the Business Layer" in http://msdn.microsoft.com/en-us/library/ms752347.aspx for detail information.
            // if the value is not an empty string, convert it to integer
            // and check whether the value is less than /equal to zero
            // then return an error message
            if (value == null)
            {
                return new ValidationResult(false, Localization.GetString("messageEnterInteger"));
            }

            try
            {
                // Convert.ToInt32 rounds a double to even and throws on text such as "3.5", which
                // sends it to the length parse.
                integerValue = Convert.ToInt32(value);

                // If value is not greater than zero return the error message
                if (integerValue <= 0)
                {
                    return new ValidationResult(false, Localization.GetString("messageEnterGreaterThanZero"));
                }

                return new ValidationResult(true, null);
            }
            catch
            {
                try
                {
                    var projDoc = projectDocument as Autodesk.Revit.DB.Document;
                    var stringValue = value.ToString();
                    bool valueInFeet = true;
                    // The parsed length is in internal API units, so a string like 2' gives 2,
                    // which passes as an integer.
                    var doubleValue = MyUnit.ConvertLengthToApiFromVisibleStringValue(stringValue, projDoc, ref valueInFeet);

                    // Non-whole lengths, e.g. 6" giving 0.5, are rejected as not an integer.
                    if (IsInt32(doubleValue))
                    {
                        integerValue = Convert.ToInt32(doubleValue);

                        // If value is not greater than zero return the error message
                        if (integerValue <= 0)
                        {
                            return new ValidationResult(false, Localization.GetString("messageEnterGreaterThanZero"));
                        }

                        return new ValidationResult(true, null);
                    }
                    else
                    {
                        return new ValidationResult(false, Localization.GetString("messageEnterInteger"));
                    }
                }
                catch
                {
                    // Any failure of the length parse, including a null or non-Revit
                    // projectDocument, ends as the integer message.
                    return new ValidationResult(false, Localization.GetString("messageEnterInteger"));
                }
            }

        }
    }
}
