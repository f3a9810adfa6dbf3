/*
 * A WPF validation rule that accepts a value only when it converts to a number not below zero, and
 * keeps that number in DoubleValue. A plain numeric conversion is tried first. If that throws, the
 * text is parsed as a length against the Revit document in projectDocument, and that path also
 * needs the parse to report feet. Null, negative and unreadable input all get the same localized
 * message.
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
    public class ValidationDoubleNegative : ValidationRule
    {
        #region USER DEFINED VARIABLES

        /// <summary>
        /// Used only through a cast to a Revit Document; any other object becomes null there.
        /// </summary>
        public object projectDocument { get; set; }

        #endregion

        #region OTHER VARIABLES

        private double doubleValue;

        #endregion

        public ValidationDoubleNegative()
        {
        }

        #region GET SET METHODS

        /// <summary>
        /// Holds the number from the last conversion that succeeded, even when it was then
        /// rejected: "-2" stores -2 and fails.
        /// </summary>
        public double DoubleValue
        {
            get { return doubleValue; }
            set { doubleValue = value; }
        }

        #endregion

        /// <summary>
        /// Unlike ValidationDouble, zero passes here; only negatives are rejected.
        /// </summary>
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, Localization.GetString("messageEnterPositiveDoubleValue"));
            }

            try
            {
                var projDoc = projectDocument as Autodesk.Revit.DB.Document;
                doubleValue = Convert.ToDouble(value);

                if (doubleValue < 0)
                {
                    return new ValidationResult(false, Localization.GetString("messageEnterPositiveDoubleValue"));
                }

                return new ValidationResult(true, null);
            }
            catch
            {
                try
                {
                    var projDoc = projectDocument as Autodesk.Revit.DB.Document;
                    var stringValue = value.ToString();
                    // Starts false so the result below depends on the flag the length parse hands
                    // back through ref.
                    bool valueInFeet = false;
                    // This local shadows the field, so the field is written through this. below.
                    var doubleValue = MyUnit.ConvertLengthToApiFromVisibleStringValue(stringValue, projDoc, ref valueInFeet);

                    // The length is stored with its fraction, e.g. 0.4 stays 0.4.
                    this.doubleValue = Convert.ToDouble(doubleValue);

                    // A length string also fails unless the parse set valueInFeet to true.
                    if (this.doubleValue < 0 || valueInFeet == false)
                    {
                        return new ValidationResult(false, Localization.GetString("messageEnterPositiveDoubleValue"));
                    }

                    return new ValidationResult(true, null);
                }
                catch
                {
                    // Any exception from the length parse also ends here as a rejection.
                    return new ValidationResult(false, Localization.GetString("messageEnterPositiveDoubleValue"));
                }
            }
        }
    }
}
