/*
 * A WPF ValidationRule that accepts values from 0 to 1, both bounds included, and keeps the parsed
 * number in DoubleValue.
 */
#region Namespaces

using System.Globalization;
using System.Windows.Controls;
using EltaTo.Utilities;
using Ac.Mui;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Controllers
{
    public class ValidationDoubleZeroToOneRange : ValidationRule
    {
        #region Variables

        private double _doubleValue;

        #endregion

        #region Constructors

        public ValidationDoubleZeroToOneRange()
        {
        }

        #endregion

        #region Properties

        public double DoubleValue
        {
            get { return _doubleValue; }
            set { _doubleValue = value; }
        }

        #endregion

        #region Methods

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value != null)
            {
                try
                {
                    // Any text with a comma is rejected before parsing, so "0,5" fails even in
                    // cultures that use a comma as the decimal separator. Where the period is the
                    // separator, "0.5" passes and "1.2" fails.
                    if (!value.ToString().Contains(",") &&
                        double.TryParse(value.ToString(), out _doubleValue) &&
                        _doubleValue.IsMoreOrEqual(0) &&
                        _doubleValue.IsLessOrEqual(1))
                    {
                        return new ValidationResult(true, null);
                    }
                }
                catch
                {
                }
            }

            // Null input and anything that fails the checks get the same 0-to-1 message.
            return new ValidationResult(false, Localization.GetString("messageEnterValueFrom0To1"));
        }

        #endregion
    }

}
