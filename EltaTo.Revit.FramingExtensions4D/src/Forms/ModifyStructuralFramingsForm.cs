/*
 * Runs the command that edits structural framing types. It gathers every document reachable from
 * the active one and prepares a ModifyForm. It then uses a category selector fixed to structural
 * framing to fetch the elements, wraps each in an ElementInfoCS and opens the form on them. Only
 * an OK close gives Succeeded. An empty result shows a warning, and that outcome, like any non-OK
 * close, returns Cancelled.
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
    public static class ModifyStructuralFramingsForm
    {
        public static Result ModifyStructuralFramingTypes(UIApplication uiApp)
        {
            var docs = DocumentUtils.GetAllDocuments(uiApp.ActiveUIDocument.Document);
            ModifyForm modForm = new ModifyForm(uiApp, docs, new List<ElementInfoCS>(), new HashSet<ElementInfoCS>(), "ModifyStrFraming.xml");

            modForm.HideExportoExcelButton();

            BuiltInCategory bic = BuiltInCategory.OST_StructuralFraming;
            // The category is fixed in the initializer, ahead of GetAllCategories, and Elements is
            // only read after that call.
            var categorySelector = new SelectCategoryInh(uiApp, null) { PredefinedCategory = bic };
            categorySelector.GetAllCategories();


            var elementsInfo = categorySelector.Elements
                .Select(e => new ElementInfoCS(e, true))
                .ToList();


            if (elementsInfo.Count > 0)
            {
                // The element list serves both as the list argument and, copied into a HashSet, as
                // the set argument.
                modForm.ShowDialog(uiApp, docs, elementsInfo,
                    new HashSet<ElementInfoCS>(elementsInfo), new UValueElementInfoControlerTruss("_ElementInfoDataStrFraming.xml"),
                    bic, true);
                if (modForm.DialogResult == DialogResult.OK)
                    return Result.Succeeded;
            }
            else
            {
                MessageBoxUtilities.ShowMessage1("No Structural Framing Types found in project.", MessageBoxIcon.Warning, true, false);
            }
            return Result.Cancelled;
        }

        /// <summary>
        /// With isModifyFloorTrusses true the caller's predicate is returned as is; with false, a
        /// lambda returning its negation for each element.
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
