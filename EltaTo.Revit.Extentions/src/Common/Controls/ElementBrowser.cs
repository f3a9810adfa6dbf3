using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Browser of elements: a panel that holds the bid browser of the elements.
    /// </summary>
    public class ElementBrowser : UserControl
    {
        public ElementBrowser()
        {
            var panel = new Panel { Dock = DockStyle.Fill, Name = "panelBidBrowser" };
            BidBrowser = new BidBrowser { Dock = DockStyle.Fill };
            panel.Controls.Add(BidBrowser);
            Controls.Add(panel);
        }

        public BidBrowser BidBrowser { get; }
    }
}
