// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.RibbonItem, an item on a ribbon panel.
namespace Autodesk.Revit.UI
{
    public abstract class RibbonItem
    {
        public string Name { get; protected set; }

        public string ItemText { get; set; }

        public string ToolTip { get; set; }

        public string LongDescription { get; set; }

        // Images are kept as objects, so that the type loads where WPF is absent (the host program runs under Mono).
        private object _toolTipImage;

        public System.Windows.Media.ImageSource ToolTipImage
        {
            get => (System.Windows.Media.ImageSource)_toolTipImage;
            set => _toolTipImage = value;
        }

        public bool Visible { get; set; } = true;

        public bool Enabled { get; set; } = true;

        /// <summary>Whether the item stands in a stack of two or three.</summary>
        public bool IsStacked { get; internal set; }

        internal ContextualHelp ContextualHelp { get; private set; }

        public void SetContextualHelp(ContextualHelp contextualHelp) => ContextualHelp = contextualHelp;

        public ContextualHelp GetContextualHelp() => ContextualHelp;

        internal static RibbonItem Create(RibbonItemData data)
        {
            RibbonItem item;
            switch (data)
            {
                case SplitButtonData split:
                    item = new SplitButton(split);
                    break;
                case PulldownButtonData pulldown:
                    item = new PulldownButton(pulldown);
                    break;
                case PushButtonData push:
                    item = new PushButton(push);
                    break;
                default:
                    throw new Exceptions.ArgumentException("This kind of item cannot be added: " + data.GetType().Name);
            }

            item.ToolTip = data.ToolTip;
            item.LongDescription = data.LongDescription;
            item._toolTipImage = data.ToolTipImageValue;
            item.ContextualHelp = data.ContextualHelp;
            return item;
        }
    }
}
