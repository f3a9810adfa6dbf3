// Stand-in for WPF's System.Windows.Visibility (see the project file).
namespace System.Windows
{
    public enum Visibility : byte
    {
        Visible,
        Hidden,
        Collapsed,
    }
}
