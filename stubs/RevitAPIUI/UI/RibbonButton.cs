// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonButton, a button on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonButton : RibbonItem
    {
        protected RibbonButton(ButtonData data)
        {
            Name = data.Name;
            ItemText = data.Text;
            Image = data.Image;
            LargeImage = data.LargeImage;
        }

        public System.Windows.Media.ImageSource Image { get; set; }

        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }
}
