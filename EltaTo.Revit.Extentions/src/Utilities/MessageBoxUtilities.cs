using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// Messages shown to the user in a message box.
    /// </summary>
    public static class MessageBoxUtilities
    {
        /// <summary>
        /// Shows the message with an OK button and the icon and gives back how it was closed; with
        /// topMost the box stays above the host's windows, with showInTaskbar its owner window
        /// shows in the taskbar, with spaceBefore an empty line stands above the message.
        /// </summary>
        public static DialogResult ShowMessage1(string message, MessageBoxIcon icon = MessageBoxIcon.Information, bool topMost = true, bool showInTaskbar = false, bool spaceBefore = false)
        {
            if (spaceBefore)
            {
                message = System.Environment.NewLine + message;
            }

            using (var owner = new Form { TopMost = topMost, ShowInTaskbar = showInTaskbar })
            {
                return MessageBox.Show(owner, message, string.Empty, MessageBoxButtons.OK, icon);
            }
        }

        /// <summary>
        /// Asks the question with Yes and No buttons and returns the answer; topMost and
        /// showInTaskbar as for ShowMessage1.
        /// </summary>
        public static DialogResult ShowMessageYesNo(string message, MessageBoxIcon icon = MessageBoxIcon.Question, bool topMost = true, bool showInTaskbar = false)
        {
            using (var owner = new Form { TopMost = topMost, ShowInTaskbar = showInTaskbar })
            {
                return MessageBox.Show(owner, message, string.Empty, MessageBoxButtons.YesNo, icon);
            }
        }

        /// <summary>
        /// Shows the text with an OK button, as an information.
        /// </summary>
        public static void ShowMessageWithText(string text)
        {
            ShowText(text, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Shows the text with an OK button and the icon.
        /// </summary>
        public static void ShowText(string text, MessageBoxIcon icon)
        {
            MessageBox.Show(text, string.Empty, MessageBoxButtons.OK, icon);
        }
    }
}
