/*
 * Supplies a WPF binding with an array of EnumerationMember entries, one per enum value, sorted by
 * caption instead of by numeric value. The constructor checks the type and stores it through the
 * EnumType setter. ProvideValue then lists the underlying enum's values, captions each with
 * GetMultilanguageString and sorts the result. Captions come from the LocalizedAttribute
 * Description or else the member name; there is no resource lookup and no skipping.
 */
using System;
using System.Linq;
using System.Reflection;

using System.Windows.Markup;
using EltaTo.Wpf.Extensions.Attributes;


namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    /// <summary>
    /// its ordering the enumeration by description not by value 
    /// </summary>
    public class  MultilangEnumerationExtensionOrdered : MarkupExtension
    {
        #region Fields
        private Type _enumType;

        #endregion

        #region constr.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enumType">The enum type that is to make available.</param>
        public MultilangEnumerationExtensionOrdered(Type enumType)
        {
            // Null is rejected before the setter runs, so EnumType is never null after
            // construction.
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            this.EnumType = enumType;
        }


        #endregion

        #region Public Methods
        public Type EnumType
        {
            get { return _enumType; }
            private set
            {
                // On first assignment _enumType is null, so this early return only skips a
                // repeated assignment of the same type.
                if (_enumType == value)
                    return;

                // Same validation as MultilangEnumerationExtension: nullable enums pass, and the
                // original type is kept.
                Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                _enumType = value;
            }
        }

        public string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                // A value with no matching field, such as an undefined number whose ToString is
                // "5", leaves fieldInfo null and yields an empty caption.
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var attributes = (EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute[])fieldInfo.GetCustomAttributes(typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute), false);
                    // The member-name fallback means no caption is empty, so every member is
                    // listed.
                    if (attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
                    {
                        return enumValue.ToString();
                      
                    }

                    return attributes[0].Description;
                }
            }
            return String.Empty;
        }


        /// <summary>
        /// Provides the enumeration.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Enum.GetValues needs the non-nullable enum type and returns values in ascending
            // numeric order.
            var enums = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);
            // OrderBy is stable, so members with identical captions keep their numeric order.
            return enums.Cast<object>()
              .Select(enumValue => new EltaTo.Wpf.Extensions.Enums.EnumerationMember
              {
                  Value = enumValue,
                  Description = GetMultilanguageString(enumValue)
              }).OrderBy(x => x.Description).ToArray();

        }

        #endregion
    }
}
