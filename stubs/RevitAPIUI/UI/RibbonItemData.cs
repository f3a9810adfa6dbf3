// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonItemData, the data a ribbon item is made from.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItemData
    {
        protected RibbonItemData(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public string ToolTip { get; set; } = string.Empty;

        public string LongDescription { get; set; } = string.Empty;

        // Images are kept as objects, so that the type loads where WPF is absent (the host program runs under Mono).
        internal object ToolTipImageValue;

        public System.Windows.Media.ImageSource ToolTipImage
        {
            get => (System.Windows.Media.ImageSource)ToolTipImageValue;
            set => ToolTipImageValue = value;
        }

        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;

        public ContextualHelp GetContextualHelp() => ContextualHelp;
    }
}
