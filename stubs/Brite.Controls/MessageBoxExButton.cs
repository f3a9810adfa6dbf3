// Stand-in for the message box library Brite.Controls: MessageBoxExButton, the message box button
// of Pribedex.Controls under this library's name.
namespace Brite.Controls
{
    public class MessageBoxExButton : Pribedex.Controls.MessageBoxExButton
    {
        public MessageBoxExButton(string result, string caption) : base(result, caption)
        {
        }
    }
}
