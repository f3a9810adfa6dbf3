/*
 * Builds a GirderInsertionData through a chain of injected providers: side beams, their plane, the
 * beams sorted by that plane, the roof, the configuration, a girder type derived from that
 * configuration, and the top ridge. Each step runs only after the one before returned non-null.
 * The type comes from the symbol provider given the configuration and travels on the data into the
 * by-config value provider, whose result is returned. Any null step or caught exception yields
 * null.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.ElementExtentions;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Views;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.ReferenceElement;
using Ac.Mui;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderLocation;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;

/// <summary>
/// Like the plain insertion provider, but resolves the girder type from the configuration before
/// the dialog, failing when it cannot.
/// </summary>
public class GirderInsertionDataWithDefaultConfigUIProvider : IProvider<GirderInsertionData>
{
    private DocumentContainer _docH;
    private IProvider<RafterInsertionConfig> _girderInsertionConfigurationProvider;
    /// <summary>
    /// Maps the configuration to an ElementType; the result becomes GirderSymbol on the data.
    /// </summary>
    private IValueProvider<RafterInsertionConfig, ElementType> _girderSymbolProvider;
    private IProvider<GirderSideBeams> _girderSideBeamsProvider;
    private IValueProvider<GirderSideBeams, Element> _roofProvider;
    private IValueProvider<GirderSideBeams, PlaneDatum> _girderPlaneProvider;
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> _girderSideBeamsSortedProvider;
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> _topRidgeProvider;
    private IValueProvider<GirderInsertionData, GirderInsertionData> _girderInsertionDataByConfigProvider;

    /// <summary>
    /// Stores dependencies without null checks; a null one throws inside Provide, which is caught
    /// and returns null.
    /// </summary>
    public GirderInsertionDataWithDefaultConfigUIProvider(DocumentContainer docH,
        IProvider<RafterInsertionConfig> girderInsertionConfigurationProvider,
        IValueProvider<RafterInsertionConfig, ElementType> girderSymbolProvider,
        IProvider<GirderSideBeams> girderSideBeamsProvider,
        IValueProvider<GirderSideBeams, Element> roofProvider,
        IValueProvider<GirderSideBeams, PlaneDatum> girderPlaneProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> girderSideBeamsSortedProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> topRidgeProvider,
        IValueProvider<GirderInsertionData, GirderInsertionData> girderInsertionDataByConfigProvider)
    {
        _docH = docH;
        _girderInsertionConfigurationProvider = girderInsertionConfigurationProvider;
        _girderSymbolProvider = girderSymbolProvider;
        _girderSideBeamsProvider = girderSideBeamsProvider;
        _roofProvider = roofProvider;
        _girderPlaneProvider = girderPlaneProvider;
        _girderSideBeamsSortedProvider = girderSideBeamsSortedProvider;
        _topRidgeProvider = topRidgeProvider;
        _girderInsertionDataByConfigProvider = girderInsertionDataByConfigProvider;
    }

    public GirderInsertionData Provide()
    {
        // Exceptions from every provider, including the final by-config step, end in the empty
        // catch, so failure and a null result look the same to callers.
        try
        {
            // Geometry is resolved first: side beams, then their plane, then sorting by that
            // plane, then the roof.
            var sideBeams = _girderSideBeamsProvider.Provide();

            // Each nested check stops at the first null, and no later provider is called.
            if (sideBeams is not null)
            {
                var datum = _girderPlaneProvider.Provide(sideBeams);

                if (datum is not null)
                {
                    // If sorting returns null the call ends; otherwise the sorted beams replace
                    // the picked ones for the roof, ridge and stored data.
                    sideBeams = _girderSideBeamsSortedProvider.Provide(Tuple.Create(sideBeams, datum));

                    if (sideBeams is not null)
                    {
                        // The roof is looked up from the sorted beams, not the picked ones.
                        var rafter = _roofProvider.Provide(sideBeams);

                        if (rafter is not null)
                        {
                            // Fetched only after the geometry steps succeed, because the type
                            // lookup below needs it.
                            var config = _girderInsertionConfigurationProvider.Provide();
                            
                            if (config is not null)
                            {
                                // A null type stops insertion here, unlike the plain provider
                                // where the dialog can still pick one.
                                var girderSymbol = _girderSymbolProvider.Provide(config);

                                if (girderSymbol is not null)
                                {
                                    // The ridge uses the sorted beams and the same plane that
                                    // sorted them.
                                    var ridge = _topRidgeProvider.Provide(Tuple.Create(sideBeams, datum));

                                    // A null ridge ends the call even though a type was already
                                    // resolved.
                                    if (ridge is not null)
                                    {
                                        // When the injected value provider is
                                        // GirderInsertionDataByConfigProvider, the GirderSymbol
                                        // set here takes precedence over the configuration's
                                        // TypeUID as the dialog's starting selection.
                                        var insertData = new GirderInsertionData()
                                        {
                                            Roof = rafter,
                                            Config = config,
                                            GirderSymbol = girderSymbol,
                                            SideBeams = sideBeams,
                                            Datum = datum,
                                            Position = PositionBy.VerticalDistanceFromTopRidge,
                                            RidgeBoundary = ridge
                                        };

                                        // Returned unchanged; with
                                        // GirderInsertionDataByConfigProvider this is null when
                                        // the dialog is not confirmed or the chosen type no longer
                                        // resolves.
                                        return _girderInsertionDataByConfigProvider.Provide(insertData);
                                    }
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

        // Reached on any null step or caught exception.
        return null;
    }
}
