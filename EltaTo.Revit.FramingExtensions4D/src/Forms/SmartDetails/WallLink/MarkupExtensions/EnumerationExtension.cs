/*
 * Markup extension that turns an enum type into an array of value and description members sorted
 * by description, for lists bound in XAML. The constructor validates the type through the EnumType
 * setter, and ProvideValue enumerates the values again on each call.
 */
using EltaTo.Wpf.Extensions.Enums;
using System;
using System.Linq;
using System.Windows.Markup;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WallLink.MarkupExtensions
{
    public class EnumerationExtension : MarkupExtension
    {
        private Type _enumType;

        public EnumerationExtension(Type enumType)
        {
            if (enumType == null)
            {
                throw new ArgumentNullException(nameof(enumType));
            }

            EnumType = enumType;
        }

        public Type EnumType
        {
            get => _enumType;
            private set
            {
                if (_enumType == value)
                {
                    return;
                }

                // A nullable enum such as MyEnum? passes this check because its underlying type is
                // checked; its members are listed from that underlying type.
                Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (!enumType.IsEnum)
                {
                    throw new ArgumentException("Type must be an Enum.");
                }

                // The type is stored as given, possibly nullable, and ProvideValue unwraps it
                // again.
                _enumType = value;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Sorting is by description text, not by numeric value, so an enum with Low = 0 and
            // High = 1 and no attributes comes out as High, then Low.
            return Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType).Cast<object>().Select(enumValue => new EnumerationMember
            {
                Value = enumValue,
                Description = GetDescription(enumValue),
            }).OrderBy(x => x.Description).ToArray();
        }

        private string GetDescription(object enumValue)
        {
            // The field is looked up by the value's name, so the DescriptionAttribute declared on
            // that member supplies the label.
            var descriptionAttribute = enumValue.GetType()
                .GetField(enumValue.ToString())
                .GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false)
                .FirstOrDefault() as System.ComponentModel.DescriptionAttribute;

            return descriptionAttribute == null ? enumValue.ToString() : descriptionAttribute.Description;
        }
    }
}
