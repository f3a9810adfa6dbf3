using System;

namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Tags an enum member with the file extension it writes and the text shown for it in lists.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DescriptionAttribute : Attribute
    {
        public string ExtensionString { get; set; }

        public string DisplayString { get; set; }
    }
}
