// Stand-in for the package HelixToolkit.Wpf (not served here): a box in a 3D view, kept as its
// centre, sizes and fill; the viewport's rendering is not rebuilt.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class BoxVisual3D : ModelVisual3D
    {
        public Point3D Center { get; set; }

        public double Length { get; set; } = 1;

        public double Width { get; set; } = 1;

        public double Height { get; set; } = 1;

        public Brush Fill { get; set; }
    }
}
