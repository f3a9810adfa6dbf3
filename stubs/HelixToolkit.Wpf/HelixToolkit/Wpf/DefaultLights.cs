// Stand-in for the package HelixToolkit.Wpf (not served here): the default lighting of a 3D view, an
// ambient light and one directional light.
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace HelixToolkit.Wpf
{
    public class DefaultLights : ModelVisual3D
    {
        public DefaultLights()
        {
            var lights = new Model3DGroup();
            lights.Children.Add(new AmbientLight(Color.FromRgb(0x40, 0x40, 0x40)));
            lights.Children.Add(new DirectionalLight(Colors.White, new Vector3D(-1, -1, -1)));
            Content = lights;
        }
    }
}
