// Stand-in for WPF's System.Windows.Window (see the project file).
// Only the type: it lets the signatures that name a window (view initialisers, owner handlers) resolve when a tested
// start loads them; nothing here opens or lays out a window.
namespace System.Windows
{
    public class Window
    {
    }
}
