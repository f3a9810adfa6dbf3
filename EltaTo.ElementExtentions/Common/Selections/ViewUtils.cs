using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.ElementExtentions.Common.Selections
{
    public static class ViewUtils
    {
        /// <summary>
        /// Makes the elements the selection of their document and shows them in the view.
        /// </summary>
        public static void ShowAndSelectElements(List<Element> elements)
        {
            var ids = elements.Select(e => e.Id).ToList();
            var uiDocument = new UIDocument(elements[0].Document);
            uiDocument.Selection.SetElementIds(ids);
            uiDocument.ShowElements(ids);
        }
    }
}
