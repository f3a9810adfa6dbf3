// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.ButtonData, the data of a button.
namespace Autodesk.Revit.UI
{
    public abstract class ButtonData : RibbonItemData
    {
        protected ButtonData(string name, string text)
            : base(name)
        {
            Text = text;
        }

        public string Text { get; set; }

        // Images are kept as objects, so that the type loads where WPF is absent (the host program runs under Mono).
        internal object ImageValue;

        public System.Windows.Media.ImageSource Image
        {
            get => (System.Windows.Media.ImageSource)ImageValue;
            set => ImageValue = value;
        }

        internal object LargeImageValue;

        public System.Windows.Media.ImageSource LargeImage
        {
            get => (System.Windows.Media.ImageSource)LargeImageValue;
            set => LargeImageValue = value;
        }
    }
}
