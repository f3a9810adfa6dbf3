// Stand-in for WPF's System.Windows.Window (see the project file).
namespace System.Windows
{
    /// <summary>
    /// The type only, so that the classes that keep a window in a field load; the tests open no window.
    /// </summary>
    public class Window
    {
    }
}
