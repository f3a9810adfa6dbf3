/*
 * Lets the user pick framing members by parameter rules. The constructor builds, once, the
 * parameter filters offered for structural framing and structural column elements.
 * PromptToSelectElementsByFilter finds the hosts and frames from the current pick, opens
 * FilterWindow with a view model bound to this service, and on OK calls SelectElements.
 * SelectElements collects every member of those hosts' frames and keeps those that SelectionFilter
 * accepts. SelectionFilter has no initial value here, so it must be set, through its public
 * setter, before SelectElements runs.
 */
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
using System.Linq;
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices.Selection.ByFilter;

public class FrameElementSelectionService
{
    private readonly DocumentContainer _documentContainer;
    private readonly UIDocument _uiDocument;

    /// <summary>
    /// Categories whose parameters feed the available filters; both member kinds are offered
    /// together.
    /// </summary>
    private readonly List<BuiltInCategory> _selectionCategories = new()
    {
        BuiltInCategory.OST_StructuralFraming, //Headers, Fieldstuds
        BuiltInCategory.OST_StructuralColumns //Cornerstuds
    };

    /// <summary>
    /// Filled once in the constructor; categories or parameters added to the document later are not
    /// picked up.
    /// </summary>
    public List<IFilterBy<Element, Parameter, object>> AvailableParameterFilters { get; }

    public IFilter<Element> SelectionFilter { get; set; }

    public FrameElementSelectionService(UIDocument uiDocument)
    {
        _uiDocument = uiDocument;
        _documentContainer = new DocumentContainer(uiDocument.Application, false, true);
        AvailableParameterFilters = CollectAvailableFilters();
    }

    private List<IFilterBy<Element, Parameter, object>> CollectAvailableFilters()
    {
        // Offers filters only for the parameters of instances in the listed categories, starting
        // from an empty filter that places no restriction.
        var elementsInfo = new AvailableFiltersByParamInfoFromCategoriesProvider(
                _documentContainer,
                new CategoryNotTypeElementsFilterProvider(),
                new EmptyFilter<Element>())
            .Provide(_selectionCategories);
        return elementsInfo;
    }

    /// <summary>
    /// Shows the filter window for the frames of the selected hosts (of the selected members'
    /// hosts); on OK, the members of those frames that pass the filter built there become the
    /// selection. Cancelled when no frame is selected or the window is closed otherwise.
    /// </summary>
    public Result PromptToSelectElementsByFilter()
    {
        var hostsWithFrames = FramedHostObjectSelectionManager.GetHostsAndFramesFromStudOrHost(_uiDocument.Document, _uiDocument);
        if (!hostsWithFrames.Any())
        {
            return Result.Cancelled;
        }

        var window = new FilterWindow { DataContext = new SelectionFilterRulesViewModel(this) };
        return window.ShowDialog() == true ? SelectElements(hostsWithFrames) : Result.Cancelled;
    }

    /// <summary>
    /// The members of the hosts' frames that pass the selection filter become the selection.
    /// </summary>
    public Result SelectElements(List<WallAndFrames> hostsWithFrames)
    {
        // A member reached through more than one host or frame yields the same id more than once,
        // so Distinct keeps each id once before selecting.
        var ids = GetAllBeamsFromHosts(hostsWithFrames).Where(SelectionFilter.Belongs).Select(x => x.Id).Distinct().ToList();
        SelectionUtils.SelectElements(_uiDocument, ids, false);
        return Result.Succeeded;
    }

    private List<FamilyInstance> GetAllBeamsFromHosts(List<WallAndFrames> hostsWithFrames)
    {
        var beams = new List<FamilyInstance>();
        foreach (var hostWithFrames in hostsWithFrames)
        {
            var bindingFrames =
                UpdateAssembly.GetLayerTypeToFramesBinding(hostWithFrames, true);
            // Hosts with no layer-to-frames binding add nothing.
            if (bindingFrames == null) continue;

            foreach (var key in bindingFrames.Keys)
            {
                foreach (var frame in bindingFrames[key])
                {
                    // Null frames are skipped through the null-conditional call, and null or empty
                    // results are not added.
                    var frameBeams = frame?.GetAllFrameBeams(_uiDocument.Document, true, false);
                    if (frameBeams != null && frameBeams.Count > 0)
                    {
                        beams.AddRange(frameBeams);
                    }
                }
            }
        }

        return beams;
    }
}
