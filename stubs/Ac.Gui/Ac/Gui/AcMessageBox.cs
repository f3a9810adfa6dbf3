// Stand-in for the maker's platform library Ac.Gui: AcMessageBox, the platform's message box (named
// by the parts, no member called).
namespace Ac.Gui
{
    public static class AcMessageBox
    {
    }
}
