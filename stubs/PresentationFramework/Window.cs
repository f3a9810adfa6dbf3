// Stand-in for WPF's System.Windows.Window (see the project file).
namespace System.Windows
{
    public class Window
    {
    }
}
