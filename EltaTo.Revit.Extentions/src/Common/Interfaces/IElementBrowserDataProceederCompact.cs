/*
 * Same shape as the ElementBrowser contract, but for ElementBrowserCompact, which is passed by
 * reference so the implementation may replace it.
 */
using EltaTo.ElementExtentions;
using EltaTo.Revit.Extentions.Common.Controls;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;
using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Common.Interfaces
{
    public interface IElementBrowserDataProceederCompact
    {
        bool InitElementBrowserData(Form form, UIApplication uiApp, List<Document> allDocuments, List<ElementInfoCS> elements, HashSet<ElementInfoCS> selectedElements, ref ElementBrowserCompact elementBrowser);
    }
}
