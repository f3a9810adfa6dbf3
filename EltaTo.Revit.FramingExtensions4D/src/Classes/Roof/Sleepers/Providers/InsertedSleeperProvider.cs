/*
 * Gathers previously inserted sleepers. It first reads the user's current selection through a
 * filter that needs two things: the side-beam provider's structural-material test, and stored
 * sleeper insertion info. When that selection does not fit, it prompts for a new pick. Any
 * exception yields null.
 */
using EltaTo.BimCore.Filtering.SelectionFilters;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PersistanceUtils;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Persistance;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Sleepers.Providers;

internal class InsertedSleeperProvider : IProvider<List<Element>>
{
    private DocumentContainer _docH;
    private IProvider<GeneralElementSchema<SleeperInsertionInfo>> _girderPersistanceSchemaProvider;
    private int _count = 1;
    private string _selectionMessage;

    public InsertedSleeperProvider (DocumentContainer docH, IProvider<GeneralElementSchema<SleeperInsertionInfo>> girderPersistanceSchemaProvider, int count, string selectionMessage)
    {
        _docH = docH;
        _count = count;
        _girderPersistanceSchemaProvider = girderPersistanceSchemaProvider;
        _selectionMessage = selectionMessage;
    }

    public List<Element> Provide ()
    {
        try
        {
            var filter = new SelectionFilterWithIFilter(ConstructSelectionFilter());

            var elements = SelectionUtils.GetElementsFromSelection(_docH.UiDoc, filter);
            // Example: with count 1 and two valid elements preselected, the prompt is shown. With
            // count 0, any non-empty preselection skips it. A null list prompts only when count is
            // 1, because null == 0 is false and null != 1 is true.
            if ((elements?.Count == 0) || ((_count == 1 && elements?.Count != 1)))
            {
                elements = SelectionUtils.PromptUserToSelectInModelMultiEscape(_docH.UiDoc, ObjectType.Element, filter, _selectionMessage, false, _count);
            }

            // A null list also passes this test, because null != 0 is true, so it is returned as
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

    private IFilter<Element> ConstructSelectionFilter ()
    {
        var insertionSchema = _girderPersistanceSchemaProvider.Provide();

        var compFilter = new CompositeElementAndFilter<Element>();

        compFilter.Filters.Add(GirderSideBeamsProvider.GetStrMaterialFilter());
        // The schema is fetched once per filter build and captured by the predicate, so every
        // candidate is checked against that same instance.
        compFilter.Filters.Add(new BimCore.Filtering.ElementFilters.ElementPredicateFilter((x) => insertionSchema.HasInfo(x)));

        return compFilter;
    }
}
