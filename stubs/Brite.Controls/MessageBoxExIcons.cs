// Stand-in for the message box library Brite.Controls: MessageBoxExIcons, the same icon instances
// as Pribedex.Controls.MessageBoxExIcons.
using System.Windows.Media;

namespace Brite.Controls
{
    public static class MessageBoxExIcons
    {
        public static ImageSource Information => Pribedex.Controls.MessageBoxExIcons.Information;

        public static ImageSource Question => Pribedex.Controls.MessageBoxExIcons.Question;
    }
}
