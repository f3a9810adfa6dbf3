/*
 * Runs the command that edits structural connection types. It collects the documents reachable
 * from the active one and builds a ModifyForm. It then reads the elements of the structural
 * connections category through a category selector preset to that category, wraps each in an
 * ElementInfoCS and shows the form with them. The command returns Succeeded only when the form
 * closes with OK. When no elements are found it shows a warning instead, and that case returns
 * Cancelled like any other way of closing the form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Common.Forms;
using EltaTo.Revit.Extentions.UValue;
using EltaTo.Revit.Extentions.UValue.ElementBrowserInh;
using EltaTo.Revit.Extentions.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Forms
{
    public static class ModifyStructuralConnectionsForm
    {
        public static Result ModifyStructuralConnectionTypes(UIApplication uiApp)
        {
            var docs = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            ModifyForm modForm = new ModifyForm(uiApp, docs, new List<ElementInfoCS>(), new HashSet<ElementInfoCS>(), "ModifyStrConnections.xml");

            modForm.HideExportoExcelButton();

            BuiltInCategory bic = BuiltInCategory.OST_StructConnections;
            // PredefinedCategory is set in the initializer, before GetAllCategories runs, and
            // Elements is read only after that call.
            var selectionForm = new SelectCategoryInh(uiApp, null) { PredefinedCategory = bic };
            selectionForm.GetAllCategories();


            var elementsInfo = selectionForm.Elements
                .Select(e => new ElementInfoCS(e, true))
                .ToList();


            if (elementsInfo.Count > 0)
            {
                // The same element list goes in twice: as the list, and copied into a HashSet as
                // the set argument.
                modForm.ShowDialog(uiApp, docs, elementsInfo,
                    new HashSet<ElementInfoCS>(elementsInfo), new UValueElementInfoControlerTruss("_ElementInfoDataStrConnections.xml"),
                    bic, true);
                if (modForm.DialogResult == DialogResult.OK)
                    return Result.Succeeded;
            }
            else
            {
                MessageBoxUtilities.ShowMessage1("No Structural Connection Types found in project.", MessageBoxIcon.Warning, true, false);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// Returns the given predicate unchanged when isModifyFloorTrusses is true, otherwise a new
        /// predicate that negates its answer for each element.
        /// </summary>
        private static Predicate<Element> GetAdditionalFilter(bool isModifyFloorTrusses,
            Predicate<Element> isFloorTrussPredicate)
        {
            if (isModifyFloorTrusses)
                return isFloorTrussPredicate;

            return (Element x) => !isFloorTrussPredicate(x);
        }
    }
}
