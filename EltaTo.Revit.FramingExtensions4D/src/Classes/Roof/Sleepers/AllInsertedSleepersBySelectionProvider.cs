/*
 * Finds every sleeper in the project that belongs to the same roof as the currently selected
 * sleepers. Candidates come from a category-based provider limited to structural framing that
 * passes a material filter and carries persisted sleeper insertion info. The persistence schema is
 * fetched once, while the constructor builds that filter, and is reused when stored info is read.
 * Selected elements and candidates are each paired with their stored info and then matched on roof
 * GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.BimCore.Filtering.ElementFilters;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.BimCore.Services.ElementProviders.ByCategories;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers
{
    public class AllInsertedSleepersBySelectionProvider : IProvider<List<Element>>
    {
        private DocumentContainer _docH;
        private IProvider<GeneralElementSchema<SleeperInsertionInfo>> _sleeperPersistanceSchemaProvider;
        private IProvider<List<Element>> _selectionProvider;
        private IIBimElementsProvider _elementsProviderByCategory;
        /// <summary>
        /// Set by ConstructFilter during construction; CollectPersistedInfo reads it, so it is
        /// populated before any Provide call.
        /// </summary>
        private GeneralElementSchema<SleeperInsertionInfo> _sleeperPersistanceSchema;

        public AllInsertedSleepersBySelectionProvider(DocumentContainer docH, IProvider<GeneralElementSchema<SleeperInsertionInfo>> sleeperPersistanceSchemaProvider,IProvider<List<Element>> selectionProvider)
        {
            _docH = docH;
            _sleeperPersistanceSchemaProvider = sleeperPersistanceSchemaProvider;
            _selectionProvider = selectionProvider;
            // Building the filter here also loads the schema, which is why ConstructFilter must
            // run in the constructor.
            _elementsProviderByCategory = ByDocumentInfoProvider.Create(_docH.CurrentProjectDocumentInfo)
                .AddCategory(BuiltInCategory.OST_StructuralFraming).WithAdditionalElementFilter(ConstructFilter());
        }
        private IFilter<Element> ConstructFilter()
        {
            _sleeperPersistanceSchema = _sleeperPersistanceSchemaProvider.Provide();
            CompositeElementAndFilter<Element> result = new CompositeElementAndFilter<Element>();
            result.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter(false));
            // Elements without stored sleeper info are excluded, so only framing placed with
            // persisted info becomes a candidate.
            result.Filters.Add( new ElementPredicateFilter(_sleeperPersistanceSchema.HasInfo));
            return result;
        }
        public List<Element> Provide()
        {
            // An empty selection, no stored info, no candidates or any exception all end in null
            // rather than an empty list.
            try
            {
                var selected = _selectionProvider.Provide();
                if (!selected.IsNullOrEmptyIList())
                {
                    var infos = CollectPersistedInfo(selected);
                    if (!infos.IsNullOrEmptyIList())
                    {
                        var els = _elementsProviderByCategory.Provide()?.Select(x => x.E).ToList();
                        var elsInfos = CollectPersistedInfo(els);

                        if (!elsInfos.IsNullOrEmptyIList())
                        {
                            // Keeps candidates whose RoofGuid equals the RoofGuid of any selected
                            // element. For example, selecting one sleeper of roof A while the
                            // project holds sleepers on roofs A, A and B returns the two A
                            // sleepers; the selected sleeper is among them if it passes the
                            // filter.
                            return elsInfos.FindAll(x => infos.Any(s => s.Item1.RoofGuid == x.Item1.RoofGuid)).Select(x => x.Item2).ToList();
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
        /// Pairs each element with the info read through the schema, in input order. Exceptions are
        /// swallowed, so a null list or a failing read returns the pairs gathered up to that point,
        /// which may be none.
        /// </summary>
        public List<Tuple<SleeperInsertionInfo, Element>> CollectPersistedInfo(List<Element> elements)
        {
            List<Tuple<SleeperInsertionInfo, Element>> result = new List<Tuple<SleeperInsertionInfo, Element>>();
            try
            {

                foreach (var el in elements)
                {
                    result.Add(Tuple.Create(_sleeperPersistanceSchema.GetInfo(el), el));
                }
            }
            catch
            {
            }
            return result;

        }

    }
}
