// Stand-in for the message box library Pribedex.Controls: MessageBoxExButtons, the usual button
// sets of the extended message box.
using System.Collections.Generic;

namespace Pribedex.Controls
{
    public static class MessageBoxExButtons
    {
        /// <summary>
        /// A single OK button, the default one (Enter), giving "OK".
        /// </summary>
        public static IEnumerable<MessageBoxExButton> OK =>
            new List<MessageBoxExButton> { new MessageBoxExButton("OK", "_OK") { Default = true } };
    }
}
