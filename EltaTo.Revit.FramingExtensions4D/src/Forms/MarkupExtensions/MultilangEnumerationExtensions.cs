using System;

namespace EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions
{
    public static class MultilangEnumerationExtensions
    {
        /// <summary>
        /// The caption of an enum value in the current language (see MultilangEnumerationConv).
        /// </summary>
        public static string GetMultilanguageString(this Enum value)
        {
            return MultilangEnumerationConv.GetMultilanguageString(value);
        }
    }
}
