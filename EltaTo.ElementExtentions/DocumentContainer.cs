using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementExtentions
{
    /// <summary>
    /// Holds the open document (and the application it belongs to) that a tool works on.
    /// </summary>
    public class DocumentContainer
    {
        public Document Doc { get; set; }

        public UIDocument UiDoc { get; set; }
    }
}
