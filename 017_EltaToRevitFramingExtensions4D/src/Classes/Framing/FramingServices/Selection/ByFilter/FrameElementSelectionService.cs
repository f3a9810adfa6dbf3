using EltaTo.BimCore.Filtering;
using EltaTo.BimCore.Services.ElementFilterProviders;
using EltaTo.Common.Filtering.Implementations;
using EltaTo.Common.Filtering.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Assembly.CreateUpdate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using System.Collections.Generic;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;

public class FrameElementSelectionService
{
    private readonly DocumentContainer _documentContainer;
    private readonly UIDocument _uiDocument;

    /// <summary>
    /// These are the categories whose parameters are offered as filters. Framing members that live
    /// in other categories cannot be filtered.
    /// </summary>
    private readonly List<BuiltInCategory> _selectionCategories = new()
    {
        BuiltInCategory.OST_StructuralFraming, //Headers, Fieldstuds
        BuiltInCategory.OST_StructuralColumns //Cornerstuds
    };

    public List<IFilterBy<Element, Parameter, object>> AvailableParameterFilters { get; }

    public IFilter<Element> SelectionFilter { get; set; }

    public FrameElementSelectionService(UIDocument uiDocument)
    {
        _uiDocument = uiDocument;
        // The boolean flags are passed to DocumentContainer unchanged.
        _documentContainer = new DocumentContainer(uiDocument.Application, false, true);
        AvailableParameterFilters = CollectAvailableFilters();
    }

    private List<IFilterBy<Element, Parameter, object>> CollectAvailableFilters()
    {
        var elementsInfo = new AvailableFiltersByParamInfoFromCategoriesProvider(
                _documentContainer,
                new CategoryNotTypeElementsFilterProvider(),
                new EmptyFilter<Element>())
            .Provide(_selectionCategories);
        return elementsInfo;
    }

    private List<FamilyInstance> GetAllBeamsFromHosts(List<WallAndFrames> hostsWithFrames)
    {
        var beams = new List<FamilyInstance>();
        foreach (var hostWithFrames in hostsWithFrames)
        {
            var bindingFrames =
                UpdateAssembly.GetLayerTypeToFramesBinding(hostWithFrames, true);
            // Hosts without a layer-to-frame binding are skipped. Frames that are null or contain
            // no beams add nothing.
            if (bindingFrames == null) continue;

            foreach (var key in bindingFrames.Keys)
            {
                foreach (var frame in bindingFrames[key])
                {
                    var frameBeams = frame?.GetAllFrameBeams(_uiDocument.Document, true, false);
                    if (frameBeams != null && frameBeams.Count > 0)
                    {
                        // Beams are not deduplicated, so a frame that is bound under several keys
                        // contributes its beams more than once.
                        beams.AddRange(frameBeams);
                    }
                }
            }
        }

        return beams;
    }
}
