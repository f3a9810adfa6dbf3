// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonButton, a button on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonButton : RibbonItem
    {
        protected RibbonButton(ButtonData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            _image = data.ImageValue;
            _largeImage = data.LargeImageValue;
        }

        // Images are kept as objects, so that the type loads where WPF is absent (the host program runs under Mono).
        private object _image;

        public System.Windows.Media.ImageSource Image
        {
            get => (System.Windows.Media.ImageSource)_image;
            set => _image = value;
        }

        private object _largeImage;

        public System.Windows.Media.ImageSource LargeImage
        {
            get => (System.Windows.Media.ImageSource)_largeImage;
            set => _largeImage = value;
        }
    }
}
