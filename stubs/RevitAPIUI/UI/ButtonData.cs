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

        public System.Windows.Media.ImageSource Image { get; set; }

        public System.Windows.Media.ImageSource LargeImage { get; set; }
    }
}
