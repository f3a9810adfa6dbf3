/*
 * Contract that reads category-to-element maps keyed by long ids and fills the selected elements
 * and the element-to-space map through ref parameters. The doc parameter defaults to null.
 */
using Autodesk.Revit.DB;
using System.Collections.Generic;

namespace EltaTo.Revit.Extentions.Common.InterferenceCheck.WithTable
{

    public interface IInterferenceElementFillManager
    {
        void FillSpatialElementCategoriesList(Dictionary<long, Dictionary<long, List<Autodesk.Revit.DB.Element>>> spatialCategoryElements, Dictionary<long, SpatialElement> spatialElementsDictionary, ref List<Autodesk.Revit.DB.Element> selectedElements, ref Dictionary<long, long> elementSpaceDictionary, Autodesk.Revit.DB.Document doc = null);
    }
}
