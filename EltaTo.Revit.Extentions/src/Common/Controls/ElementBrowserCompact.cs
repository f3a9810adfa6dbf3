using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Compact element browser that a data proceeder fills (IElementBrowserDataProceederCompact).
    /// </summary>
    public class ElementBrowserCompact : UserControl
    {
    }
}
