/*
 * Gathers every inserted girder in the project that sits on the same roof as any girder in the
 * current selection. The constructor builds a structural framing provider for the current project
 * document. Its filter combines the structural material filter with a check for persisted girder
 * insertion info. Building that filter also stores the schema that CollectPersistedInfo reads, so
 * it must happen before Provide. Provide reads the selection's persisted info, then that of all
 * filtered project elements, and keeps the project elements whose RoofGuid matches any selected
 * one. An empty step or an exception yields null.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.BimCore.Services.ElementProviders.ByCategories;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Utilities;
using EltaTo.ElementUtils.PersistanceUtils;
using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders
{
    public class AllInsertedGirdersBySelectionProvider : IProvider<List<Element>>
    {
        private DocumentContainer _docH;
        private IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;
        private IProvider<List<Element>> _selectionProvider;

        private IIBimElementsProvider _elementsProviderByCategory;
        private GeneralElementSchema<GirderInsertionInfo> _girderPersistanceSchema;
        public AllInsertedGirdersBySelectionProvider(DocumentContainer docH, IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider, IProvider<List<Element>> selectionProvider)
        {
            _docH = docH;
            _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
            _selectionProvider = selectionProvider;
            // ConstructFilter runs here and fills _girderPersistanceSchema as a side effect;
            // CollectPersistedInfo depends on that field being set.
            _elementsProviderByCategory = ByDocumentInfoProvider
                .Create(new[] { _docH.CurrentProjectDocumentInfo })
                .AddCategory(BuiltInCategory.OST_StructuralFraming)
                .WithAdditionalElementFilter(ConstructFilter());
        }

        private Common.Filtering.Interfaces.IFilter<Element> ConstructFilter()
        {
            _girderPersistanceSchema = _girderPersistanceSchemaProvider.Provide();
            var compositeFilter = new CompositeElementAndFilter<Element>();
            compositeFilter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
            compositeFilter.Filters.Add(new ElementPredicateFilter(_girderPersistanceSchema.HasInfo));
            return compositeFilter;
        }

        public List<Element> Provide()
        {
            try
            {
                var selectionElements = _selectionProvider.Provide();
                // The selection is not run through the schema filter, so its persisted info is
                // read directly from whatever elements the selection provider returns.
                if (!CollectionUtils.IsNullOrEmptyIList(selectionElements))
                {
                    var infos = CollectPersistedInfo(selectionElements);

                    if (!CollectionUtils.IsNullOrEmptyIList(infos))
                    {
                        // When the category provider returns null, projectElements is null. The
                        // foreach in CollectPersistedInfo then throws a NullReferenceException,
                        // which it catches, and it returns an empty list, so Provide ends with
                        // null.
                        var projectElements = _elementsProviderByCategory.Provide()?.Select(x => x.E).ToList();
                        var projectInfos = CollectPersistedInfo(projectElements);
                        if(!CollectionUtils.IsNullOrEmptyIList(projectInfos))
                        {
                            // A project girder is kept when its RoofGuid equals any selected
                            // girder's RoofGuid. Selected girders that also pass the project
                            // filter are therefore included in the result.
                            return projectInfos
                                .FindAll(x => infos.Any(s => s.Item1.RoofGuid == x.Item1.RoofGuid))
                                .Select(x => x.Item2).ToList();
                        }
                    }
                }
            }
            catch
            {
            }
            return null;
        }
        /// <summary>
        /// Pairs each element with its persisted info, in input order. An exception ends the loop
        /// and returns the pairs gathered so far, so a partial list can come back without any
        /// error.
        /// </summary>
        public List<Tuple<GirderInsertionInfo, Element>> CollectPersistedInfo(List<Element> elements)
        {
            List<Tuple<GirderInsertionInfo, Element>> returnValue = new List<Tuple<GirderInsertionInfo, Element>>();
            try
            {
                foreach (Element element in elements)
                {
                    returnValue.Add(Tuple.Create(_girderPersistanceSchema.GetInfo(element), element));
                }
            }
            catch
            {
            }
            return returnValue;
        }
    }
}
