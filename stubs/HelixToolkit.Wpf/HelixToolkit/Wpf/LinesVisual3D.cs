// Stand-in for the package HelixToolkit.Wpf (not served here): lines in a 3D view; the viewport's
// rendering is not rebuilt.
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class LinesVisual3D : ModelVisual3D
    {
    }
}
