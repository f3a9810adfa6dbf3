using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Controls
{
    /// <summary>
    /// Element browser that a modify controller (IModifyElementsController2) sets up.
    /// </summary>
    public class ElementBrowserModify2 : UserControl
    {
    }
}
