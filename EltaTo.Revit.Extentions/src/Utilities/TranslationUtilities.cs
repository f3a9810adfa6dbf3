using System.Linq;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Utilities
{
    public static class TranslationUtilities
    {
        /// <summary>
        /// This library's string under the key; the given text when it has none.
        /// </summary>
        public static string GetText(string key, string defaultText)
        {
            return Ac.Mui.Localization.GetString(typeof(TranslationUtilities).Assembly, key, defaultText);
        }

        /// <summary>
        /// Sets the captions of the menu's items, sub-items included, from this library's strings
        /// under the item's name; an item without a string keeps its caption.
        /// </summary>
        public static void Translate(this ToolStrip menu)
        {
            Translate(menu.Items);
        }

        private static void Translate(ToolStripItemCollection items)
        {
            foreach (ToolStripItem item in items)
            {
                if (!string.IsNullOrEmpty(item.Name) && !(item is ToolStripSeparator))
                    item.Text = Ac.Mui.Localization.GetString(typeof(TranslationUtilities).Assembly, item.Name, item.Text);
                if (item is ToolStripDropDownItem dropDownItem)
                    Translate(dropDownItem.DropDownItems);
            }
        }

        /// <summary>
        /// This library's string under the key; the key itself when there is none.
        /// </summary>
        public static string GetMessageText(string key)
        {
            return Ac.Mui.Localization.GetString(typeof(TranslationUtilities).Assembly, key, key);
        }

        /// <summary>
        /// The caption of an enum value: the text of its Localized attribute, else the value's
        /// name; empty for null.
        /// </summary>
        public static string GetMultilanguageString(object enumValue)
        {
            if (enumValue == null)
            {
                return string.Empty;
            }

            var field = enumValue.GetType().GetField(enumValue.ToString());
            var attribute = field?.GetCustomAttributes(typeof(EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute), false)
                .OfType<EltaTo.Revit.Extentions.Common.Controls.Modify2MenuCommands.OrientationForm.LocalizedAttribute>().FirstOrDefault();
            return attribute != null && !string.IsNullOrEmpty(attribute.Description) ? attribute.Description : enumValue.ToString();
        }
    }
}
