/*
 * Base markup extension that turns an enum type into an array of EnumerationMember items for
 * binding, each pairing a value with a caption. ProvideValue walks the enum values and asks the
 * virtual GetMultilanguageString for each caption. It optionally drops uncaptioned values and
 * optionally sorts by caption; subclasses change only how captions are found. EnumType is set once
 * in the constructor and may be a nullable enum.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Markup;
using EltaTo.Wpf.Extensions.Enums;

namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class MultilangEnumerationExtension : MarkupExtension
    {
        #region Fields
        private Type _enumType;
        private bool _isOrdered;

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to false, so values whose caption is empty or whitespace are still listed with
        /// a blank description.
        /// </summary>
        public bool SkipItemsWithNoTranslation { get; set; }


        #endregion


        #region constr.
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enumType">The enum type that is to make available.</param>
        public MultilangEnumerationExtension(Type enumType)
            :this( enumType , false)
        {

        }



        #endregion

        /// <summary>
        /// When true, a legacy attribute's Key is looked up in the resource strings before its
        /// hard-coded Description is used.
        /// </summary>
        public bool TryToGetLocalTranslation { get; set; }=true;

        /// <summary>
        /// The one-argument constructor chains here with false, so sorting happens only when a
        /// caller passes true explicitly.
        /// </summary>
        public MultilangEnumerationExtension(Type enumType, bool isOrdered = false)
        {
            if (enumType == null)
                throw new ArgumentNullException("enumType");

            this.EnumType = enumType;
            this._isOrdered = isOrdered;
        }

        #region Public Methods
        public Type EnumType
        {
            get { return _enumType; }
            // The type is stored as given, possibly a Nullable of an enum, while validation uses
            // the underlying type; ProvideValue unwraps it the same way.
            private set
            {
                if (_enumType == value)
                    return;

                Type enumType = Nullable.GetUnderlyingType(value) ?? value;

                if (enumType.IsEnum == false)
                    throw new ArgumentException("Type must be an Enum.");

                _enumType = value;
            }
        }


        public virtual string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var attributes = (EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute[])fieldInfo.GetCustomAttributes(typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute), false);
                    // The key is resolved once to test and again to return; a blank lookup falls
                    // through to the Description.
                    if (attributes.Any() && this.TryToGetLocalTranslation && string.IsNullOrWhiteSpace(Ac.Mui.Localization.GetString(attributes[0].Key)) == false)
                    {
                        //try to get the localized string from the resource file first
                        return Ac.Mui.Localization.GetString(attributes[0].Key);
                    }
                    else if (attributes.Length != 0)
                    {
                        if (string.IsNullOrEmpty(attributes[0].Description) == false)
                        {
                            return attributes[0].Description;
                        }
                    }


                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Provides the enumeration.
        /// </summary>
        /// <param name="serviceProvider"></param>
        /// <returns></returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // A nullable enum type lists only its defined values; no null entry is added.
            var enums = Enum.GetValues(Nullable.GetUnderlyingType(EnumType) ?? EnumType);

            var filter = new List<EnumerationMember>();
            foreach (var enumValue in enums)
            {
                var caption = GetMultilanguageString(enumValue);
                if (SkipItemsWithNoTranslation && string.IsNullOrWhiteSpace(caption))
                {
                    continue;
                }

                filter.Add(new EnumerationMember
                {
                    Value = enumValue,
                    Description = GetMultilanguageString(enumValue)
                });
            }
            if (_isOrdered == false)
            {
                return filter.ToArray();
            }

            // Sorted by caption with the default string comparer, e.g. captions Wood, Steel,
            // Concrete become Concrete, Steel, Wood.
            return filter.OrderBy(x => x.Description).ToArray();
        }

        #endregion
    }
}
