/*
 * Enum list extension that captions values only from the secondary legacy attribute's Description,
 * giving an empty caption when it is absent or empty.
 */
using System;

namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public class MultilangEnumerationExtensionSecondary : MultilangEnumerationExtension
    {


     

        #region constr.

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="enumType">The type to make available.</param>
        public MultilangEnumerationExtensionSecondary(Type enumType)
            :base(enumType)
        {

        }

        #endregion


        /// <summary>
        /// Ignores TryToGetLocalTranslation and any LocalizationKeyAttribute. Because the
        /// one-argument base constructor is used the list is not sorted, and only
        /// SkipItemsWithNoTranslation decides whether empty captions are listed.
        /// </summary>
        public override string GetMultilanguageString(object enumValue)
        {
            if (enumValue != null)
            {
                var fieldInfo = enumValue.GetType().GetField(enumValue.ToString());

                if (fieldInfo != null)
                {
                    var attributes = (EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttributeSecondary[]) fieldInfo.GetCustomAttributes(
                        typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttributeSecondary), false);
                    if (attributes.Length != 0)
                    {
                        if (string.IsNullOrEmpty(attributes[0].Description) == false)
                        {
                            return attributes[0].Description;
                        }
                    }


                }
            }
            // Also reached for null input or for values that match no named field.
            return string.Empty;
        }
    }
}
