// Stand-in for WPF's System.Windows.Media.ImageSource (see the project file).
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}
