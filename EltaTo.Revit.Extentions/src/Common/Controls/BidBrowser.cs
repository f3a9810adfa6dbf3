using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Browser of bid data: the tree of groups and the table of their elements, side by side in
    /// a split container whose splitter the form settings keep.
    /// </summary>
    public class BidBrowser : UserControl
    {
        public BidBrowser()
        {
            SplitContainer = new SplitContainer { Dock = DockStyle.Fill, Name = "splitContainer" };
            Controls.Add(SplitContainer);
        }

        public SplitContainer SplitContainer { get; }
    }
}
