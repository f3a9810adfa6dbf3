/*
 * Gathers structural framing elements from the current project document that are made of
 * structural material and carry persisted girder insertion info. The constructor runs
 * ConstructFilter once, which fetches the schema and builds an AND filter. That filter is attached
 * to a category provider scoped to the current project document. Provide only runs that provider
 * and unwraps its results. No field is reassigned after construction, so every Provide call uses
 * the same filter.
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
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;
using Ac.Mui;
using EltaTo.ElementUtils.PersistanceUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders
{
    /// <summary>
    /// Returns every structural framing element in the current project document that passes the
    /// material filter and carries persisted girder insertion info.
    /// </summary>
    public class AllInsertedGirdersProvider : IProvider<List<Element>>
    {
        /// <summary>
        /// Only read in the constructor, to scope the category provider to the current project
        /// document.
        /// </summary>
        private DocumentContainer _docH;
        /// <summary>
        /// Called once, inside ConstructFilter while the constructor runs, and not again
        /// afterwards.
        /// </summary>
        private IProvider<GeneralElementSchema<GirderInsertionInfo>> _girderPersistanceSchemaProvider;
        private IIBimElementsProvider _elementsProviderByCategory;
        public AllInsertedGirdersProvider(DocumentContainer docH, IProvider<GeneralElementSchema<GirderInsertionInfo>> girderPersistanceSchemaProvider)
        {
            _docH = docH;
            _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
            // The filter is built once here, so a schema change after construction is not picked
            // up.
            _elementsProviderByCategory = ByDocumentInfoProvider
                .Create(new[] { _docH.CurrentProjectDocumentInfo })
                .AddCategory(BuiltInCategory.OST_StructuralFraming)
                .WithAdditionalElementFilter(ConstructFilter());
        }

        /// <summary>
        /// Runs from the constructor, so the schema provider must already return a usable schema
        /// when this object is created.
        /// </summary>
        private Common.Filtering.Interfaces.IFilter<Element> ConstructFilter()
        {
            GeneralElementSchema<GirderInsertionInfo> girderPersistanceSchema = _girderPersistanceSchemaProvider.Provide();
            var compositeFilter = new CompositeElementAndFilter<Element>();
            compositeFilter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
            // HasInfo is passed as a predicate bound to this schema instance, so later schema
            // instances are never consulted.
            compositeFilter.Filters.Add(new ElementPredicateFilter(girderPersistanceSchema.HasInfo));
            return compositeFilter;
        }

        /// <summary>
        /// Returns null only when the category provider returns null, and an empty list when
        /// nothing matches.
        /// </summary>
        public List<Element> Provide()
        {
            var elements = _elementsProviderByCategory.Provide();
            if (elements == null)
                return null;
            // Takes the E member of each returned item to get a plain Element list, keeping the
            // provider's order.
            return elements.Select(x => x.E).ToList();
        }
    }
}
