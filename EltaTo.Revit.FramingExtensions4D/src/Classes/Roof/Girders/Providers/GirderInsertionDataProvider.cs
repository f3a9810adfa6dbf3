/*
 * Builds a GirderInsertionData by chaining injected providers: side beams are picked, a plane is
 * derived from them, the beams are re-sorted against that plane, and then the roof, the
 * configuration and the top ridge are looked up. Each step runs only when the one before returned
 * non-null. The assembled data, with its position fixed to vertical distance from the top ridge,
 * goes to the by-config value provider, and that provider's result is what Provide returns. A null
 * at any step, or any exception, makes Provide return null.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.ReferenceElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;

/// <summary>
/// Builds insertion data for a new girder from picked side beams and a stored configuration, then
/// hands it to the dialog.
/// </summary>
public class GirderInsertionDataProvider : IProvider<GirderInsertionData>
{
    private DocumentContainer _docH;
    private IProvider<RafterInsertionConfig> _girderInsertionConfigurationProvider;
    private IValueProvider<RafterInsertionConfig, ElementType> _girderSymbolProvider;
    private IProvider<GirderSideBeams> _girderSideBeamsProvider;
    private IValueProvider<GirderSideBeams, Element> _roofProvider;
    private IValueProvider<GirderSideBeams, PlaneDatum> _girderPlaneProvider;
    /// <summary>
    /// Takes the picked beams together with their plane and returns a GirderSideBeams that replaces
    /// the picked one for every later step.
    /// </summary>
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> _girderSideBeamsSortedProvider;
    /// <summary>
    /// Gets the sorted beams and the same plane that sorted them.
    /// </summary>
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> _topRidgeProvider;
    /// <summary>
    /// The last step of Provide; whatever it returns, null included, is passed to the caller
    /// unchanged.
    /// </summary>
    private IValueProvider<GirderInsertionData, GirderInsertionData> _girderInsertionDataByConfigProvider;

    /// <summary>
    /// Only stores the dependencies and checks none of them, so a null dependency throws inside
    /// Provide, where the catch turns it into a null result.
    /// </summary>
    public GirderInsertionDataProvider(DocumentContainer docH,
        IProvider<RafterInsertionConfig> girderInsertionConfigurationProvider,
        IProvider<GirderSideBeams> girderSideBeamsProvider,
        IValueProvider<GirderSideBeams, Element> roofProvider,
        IValueProvider<GirderSideBeams, PlaneDatum> girderPlaneProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> girderSideBeamsSortedProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> topRidgeProvider,
        IValueProvider<GirderInsertionData, GirderInsertionData> girderInsertionDataByConfigProvider)
    {
        _docH = docH;
        _girderInsertionConfigurationProvider = girderInsertionConfigurationProvider;
        _girderSideBeamsProvider = girderSideBeamsProvider;
        _roofProvider = roofProvider;
        _girderPlaneProvider = girderPlaneProvider;
        _girderSideBeamsSortedProvider = girderSideBeamsSortedProvider;
        _topRidgeProvider = topRidgeProvider;
        _girderInsertionDataByConfigProvider = girderInsertionDataByConfigProvider;
    }

    public GirderInsertionData Provide()
    {
        // The empty catch also swallows exceptions from the final by-config step, so callers
        // cannot tell a failure from a step that simply returned null.
        try
        {
            var sideBeams = _girderSideBeamsProvider.Provide();

            // A null from the side-beam provider skips every other provider, the configuration
            // lookup included.
            if (sideBeams is not null)
            {
                // The plane comes from the unsorted beams; sorting afterwards needs the plane, so
                // the order is fixed.
                var datum = _girderPlaneProvider.Provide(sideBeams);

                if (datum is not null)
                {
                    // After this reassignment the unsorted beams are gone, so the roof and ridge
                    // lookups and the stored SideBeams all see only the sorted order.
                    sideBeams = _girderSideBeamsSortedProvider.Provide(Tuple.Create(sideBeams, datum));

                    if (sideBeams is not null)
                    {
                        // The roof is looked up from the sorted beams and stored as Roof.
                        var rafter = _roofProvider.Provide(sideBeams);

                        if (rafter is not null)
                        {
                            // The configuration is asked for only after geometry succeeded, so a
                            // geometry failure never triggers the config lookup.
                            var config = _girderInsertionConfigurationProvider.Provide();
                            
                            if (config is not null)
                            {
                                // A null ridge ends the call even though the configuration was
                                // already fetched.
                                var ridge = _topRidgeProvider.Provide(Tuple.Create(sideBeams, datum));

                                if (ridge is not null)
                                {
                                    // No girder type is set here; the dialog falls back to the
                                    // configuration's type.
                                    var insertData = new GirderInsertionData()
                                    {
                                        Roof = rafter,
                                        Config = config,
                                        SideBeams = sideBeams,
                                        Datum = datum,
                                        Position = PositionBy.VerticalDistanceFromTopRidge,
                                        RidgeBoundary = ridge
                                    };

                                    return _girderInsertionDataByConfigProvider.Provide(insertData);
                                }
                            }
                        }
                    }
                }
            }
        }
        catch
        {
        }

        // Reached when any step returns null or an exception is caught.
        return null;
    }
}
