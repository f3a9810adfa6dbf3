// Stand-in for WPF's System.Windows.Media.ImageSource (see the project file).
// A freezable object, as in WPF (which has Animatable between them).
namespace System.Windows.Media
{
    public abstract class ImageSource : Freezable
    {
    }
}
