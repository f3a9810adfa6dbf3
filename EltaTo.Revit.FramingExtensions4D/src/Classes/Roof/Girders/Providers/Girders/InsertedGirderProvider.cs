/*
 * Lets the user choose inserted girders, which are elements that pass the structural material
 * filter and carry persisted girder insertion info. Provide first reads the current selection
 * through that filter. It prompts in the model only when that selection is unusable. It returns
 * the chosen elements, or null when nothing is chosen or any exception occurs.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Filtering.SelectionFilters;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.ElementUtils.PersistanceUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders
{
    public class InsertedGirderProvider : IProvider<List<Element>>
    {
        private DocumentContainer _docH;
        private IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;
        private string _selectionMessage;

        /// <summary>
        /// This is the number of girders wanted. A value of 1 means exactly one must be selected,
        /// and the constructor replaces the default.
        /// </summary>
        private int _count = 1;
        public InsertedGirderProvider(DocumentContainer docH, IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider, int count, string selectionMessage)
        {
            _docH = docH;
            _count = count;
            _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
            _selectionMessage = selectionMessage;
        }

        public List<Element> Provide()
        {
            try
            {
                // The filter is rebuilt on each call, so the schema provider is asked again every
                // time Provide runs.
                var bimElementsFilter = new SelectionFilterWithIFilter(ConstructSelectionFilter());
                var elements = SelectionUtils.GetElementsFromSelection(_docH.UiDoc, bimElementsFilter);

                // Trace for a null selection: null?.Count == 0 is false, and null != 1 is true. A
                // null selection therefore prompts only when _count is 1. A preselection of 3
                // elements with _count 1 also prompts.
                if ((elements?.Count == 0) || (_count == 1 && elements?.Count != 1))
                {
                    elements = SelectionUtils.PromptUserToSelectInModelMultiEscape(_docH.UiDoc,
                        ObjectType.Element,
                        bimElementsFilter,
                        _selectionMessage,
                        false,
                        _count);
                }

                // A null list passes this check, because null != 0 is true, and is returned as
                // null.
                if (elements?.Count != 0)
                {
                    return elements;
                }
            }
            catch
            {
            }
            return null;
        }

        private Common.Filtering.Interfaces.IFilter<Element> ConstructSelectionFilter()
        {
            GeneralElementSchema<GirderInsertionInfo> girderPersistanceSchema = _girderPersistanceSchemaProvider.Provide();

            var compositeFilter = new CompositeElementAndFilter<Element>();
            compositeFilter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
            compositeFilter.Filters.Add(new ElementPredicateFilter(girderPersistanceSchema.HasInfo));
            return compositeFilter;
        }
    }
}
