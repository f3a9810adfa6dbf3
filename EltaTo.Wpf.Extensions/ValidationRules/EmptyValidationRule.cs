/*
 * A ValidationRule for WPF bindings whose Validate ignores both the value and the culture and
 * always returns ValidationResult.ValidResult.
 */
using System.Globalization;
using System.Windows.Controls;

namespace EltaTo.Wpf.Extensions.ValidationRules
{
    /// <summary>
    /// Accepts every value.
    /// </summary>
    public class EmptyValidationRule : ValidationRule
    {
        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return ValidationResult.ValidResult;
        }
    }
}
