/*
 * Builds a WPF ControlTemplate in code for a message dialog's icon. The switch picks a glyph
 * string and a colour for the icon type, and a TextBlock factory becomes the template's visual
 * tree. Each call creates a new template and a new brush.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace EltaTo.CommonControls.UI.DialogService
{
    /// <summary>
    /// The template that draws a message's icon: one glyph per icon type, in its colour; None
    /// draws nothing.
    /// </summary>
    public class MessageDialogIconTemplateProvider
    {
        public ControlTemplate Get(MessageDialogIcon iconType)
        {
            string glyph;
            Color color;
            // Three of the glyphs are Unicode escape sequences, so how they look depends on the
            // font in use; Question and Exclamation use plain ASCII characters. Warning and
            // Exclamation share DarkOrange, and Information and Question share SteelBlue.
            switch (iconType)
            {
                case MessageDialogIcon.Success:
                    glyph = "\u2714";
                    color = Colors.ForestGreen;
                    break;
                case MessageDialogIcon.Information:
                    glyph = "\u2139";
                    color = Colors.SteelBlue;
                    break;
                case MessageDialogIcon.Question:
                    glyph = "?";
                    color = Colors.SteelBlue;
                    break;
                case MessageDialogIcon.Exclamation:
                    glyph = "!";
                    color = Colors.DarkOrange;
                    break;
                case MessageDialogIcon.Warning:
                    glyph = "\u26A0";
                    color = Colors.DarkOrange;
                    break;
                case MessageDialogIcon.Error:
                    glyph = "\u2716";
                    color = Colors.Firebrick;
                    break;
                default:
                    // None, and any value without a case, gets a template with no visual tree, so
                    // the icon area renders empty instead of throwing.
                    return new ControlTemplate(typeof(Control));
            }

            var text = new FrameworkElementFactory(typeof(TextBlock));
            text.SetValue(TextBlock.TextProperty, glyph);
            // The literal is 24.0 because FontSizeProperty holds a double, and the factory checks
            // the type of the value it is given.
            text.SetValue(TextBlock.FontSizeProperty, 24.0);
            text.SetValue(TextBlock.ForegroundProperty, new SolidColorBrush(color));
            return new ControlTemplate(typeof(Control)) { VisualTree = text };
        }
    }
}
