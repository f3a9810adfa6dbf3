// Stand-in for the message box library Brite.Controls: MessageBoxExInfo, the message box
// description of Pribedex.Controls under this library's name.
namespace Brite.Controls
{
    public class MessageBoxExInfo : Pribedex.Controls.MessageBoxExInfo
    {
    }
}
