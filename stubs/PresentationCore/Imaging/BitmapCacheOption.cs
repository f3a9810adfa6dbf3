// Stand-in for WPF's System.Windows.Media.Imaging.BitmapCacheOption (see the project file), with WPF's values.
namespace System.Windows.Media.Imaging
{
    public enum BitmapCacheOption
    {
        Default = 0,
        OnLoad = 1,
    }
}
