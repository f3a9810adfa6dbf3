// Stand-in for the message box library Pribedex.Controls: MessageBoxExButton, a button of the
// extended message box and the result it gives.
using System;

namespace Pribedex.Controls
{
    public class MessageBoxExButton
    {
        public MessageBoxExButton(string result, string caption)
        {
            Result = result;
            Caption = caption;
        }

        /// <summary>
        /// What the message box returns when this button closes it.
        /// </summary>
        public string Result { get; set; }

        /// <summary>
        /// The text on the button; an underscore marks its access key.
        /// </summary>
        public string Caption { get; set; }

        /// <summary>
        /// Run instead of closing the box, when set.
        /// </summary>
        public Action Callback { get; set; }

        /// <summary>
        /// True: the button answers Enter; false: it answers Escape; null: neither.
        /// </summary>
        public bool? Default { get; set; }

        public bool Strong { get; set; }

        public bool Visible { get; set; } = true;
    }
}
