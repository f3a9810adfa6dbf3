// Stand-in for the message box library Pribedex.Controls: MessageBoxExInfo, what an extended
// message box shows and the answer of its option check box.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Pribedex.Controls
{
    public class MessageBoxExInfo
    {
        public string Title { get; set; }

        public string Text { get; set; }

        /// <summary>
        /// The WPF window the box belongs to; OwnerForm when the owner is a Windows Forms form.
        /// </summary>
        public Window Owner { get; set; }

        public System.Windows.Forms.Form OwnerForm { get; set; }

        /// <summary>
        /// The icon shown beside the text; IconUri is read when no icon is given.
        /// </summary>
        public ImageSource Icon { get; set; }

        public string IconUri { get; set; }

        public IEnumerable<MessageBoxExButton> Buttons { get; set; }

        /// <summary>
        /// Shows the check box under the text ("Don't show this message again" unless
        /// OptionCheckText says otherwise); its state is written back to OptionCheckValue.
        /// </summary>
        public bool UseOptionCheck { get; set; }

        public bool? OptionCheckValue { get; set; }

        public string OptionCheckText { get; set; }
    }
}
