// Stand-in for the maker's platform library Ac.Gui: HttpLinkLauncher, which opens a link or file in
// the system's default program.
using System.Diagnostics;

namespace Ac.Gui.Controls
{
    public static class HttpLinkLauncher
    {
        public static void OpenLink(string link)
        {
            if (string.IsNullOrWhiteSpace(link))
            {
                return;
            }
            Process.Start(new ProcessStartInfo(link) { UseShellExecute = true });
        }
    }
}
