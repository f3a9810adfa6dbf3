/*
 * Rebuilds the insertion data of an existing girder so it can be modified, then passes that data
 * to the configuration dialog provider. The steps form a chain: girder, insertion info, insertion
 * data, side beams, roof element, plane datum, sorted side beams, top ridge. Each step feeds the
 * next, and a null at any step stops the chain with a null result. Only a missing side-beam pair
 * or a missing roof element shows a warning. Every other null, and any exception, returns null
 * silently. The final provider's result is returned unchanged, so null can also mean the dialog
 * was cancelled.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;

public class GirderInsertionDataForUpdateProvider : IProvider<GirderInsertionData>
{
    private DocumentContainer _docH;
    private IProvider<List<Element>> _girderProvider;
    private IValueProvider<Element, GirderInsertionInfo> _girderInsertionInfoProvider;
    private IValueProvider<GirderInsertionInfo, GirderInsertionData> _girderInsertionDataFromInfoProvide;
    private IValueProvider<GirderInsertionData, GirderSideBeams> _sideBeamsForUpdateProvider;
    private IValueProvider<GirderSideBeams, Element> _roofProvider;
    private IValueProvider<GirderSideBeams, PlaneDatum> _girderPlaneProvider;
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> _girderSideBeamsSortedProvider;
    private IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> _topRidgeProvider;
    private IValueProvider<GirderInsertionData, GirderInsertionData> _girderInsertionDataByConfigProvider;

    public GirderInsertionDataForUpdateProvider(DocumentContainer docH,
        IProvider<List<Element>> girderProvider,
        IValueProvider<Element, GirderInsertionInfo> girderInsertionInfoProvider,
        IValueProvider<GirderInsertionInfo, GirderInsertionData> girderInsertionDataFromInfoProvide,
        IValueProvider<GirderInsertionData, GirderSideBeams> sideBeamsForUpdateProvider,
        IValueProvider<GirderSideBeams, Element> roofProvider,
        IValueProvider<GirderSideBeams, PlaneDatum> girderPlaneProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, GirderSideBeams> girderSideBeamsSortedProvider,
        IValueProvider<Tuple<GirderSideBeams, PlaneDatum>, RidgeBoundary> topRidgeProvider,
        IValueProvider<GirderInsertionData, GirderInsertionData> girderInsertionDataByConfigProvider)
    {
        _docH = docH;
        _girderProvider = girderProvider;
        _girderInsertionInfoProvider = girderInsertionInfoProvider;
        _girderInsertionDataFromInfoProvide = girderInsertionDataFromInfoProvide;
        _sideBeamsForUpdateProvider = sideBeamsForUpdateProvider;
        _roofProvider = roofProvider;
        _girderPlaneProvider = girderPlaneProvider;
        _girderSideBeamsSortedProvider = girderSideBeamsSortedProvider;
        _topRidgeProvider = topRidgeProvider;
        _girderInsertionDataByConfigProvider = girderInsertionDataByConfigProvider;
    }

    public GirderInsertionData Provide()
    {
        try
        {
            // Only the first element of the provided list is used. A null or empty list gives a
            // null girder and ends here.
            var girder = _girderProvider.Provide()?.FirstOrDefault();

            if (girder is not null)
            {
                var info = _girderInsertionInfoProvider.Provide(girder);

                if (info is not null)
                {
                    var insertionData = _girderInsertionDataFromInfoProvide.Provide(info);

                    if (insertionData is not null)
                    {
                        // The girder is attached before the side-beam lookup because that provider
                        // receives the whole data object.
                        insertionData.GirderInstance = girder;
                        var sideBeams = _sideBeamsForUpdateProvider.Provide(insertionData);
                        
                        if(sideBeams is not null)
                        {
                            // The roof element is resolved from the side beams before they are
                            // stored on the data, so a failed lookup leaves SideBeams unset.
                            var rafter = _roofProvider.Provide(sideBeams);

                            if(rafter is not null)
                            {
                                insertionData.SideBeams = sideBeams;

                                // A plane is computed only when both FromBeam and ToBeam exist.
                                // Otherwise the method falls through to null without a message.
                                if(insertionData?.SideBeams?.FromBeam is not null
                                && insertionData?.SideBeams?.ToBeam is not null)
                                { 
                                    var datum = _girderPlaneProvider.Provide(insertionData.SideBeams);

                                    if(datum is not null)
                                    {
                                        // The pair is reordered against the datum and replaces the
                                        // unsorted pair. The ridge below is then found from this
                                        // sorted pair with the same datum.
                                        insertionData.SideBeams = _girderSideBeamsSortedProvider.Provide(Tuple.Create(insertionData.SideBeams, datum));

                                        if(insertionData.SideBeams is not null)
                                        {
                                            var ridge = _topRidgeProvider.Provide(Tuple.Create(insertionData.SideBeams, datum));

                                            if (ridge is not null)
                                            {
                                                // Roof, RidgeBoundary and Datum are assigned only
                                                // after every step has succeeded, so the dialog
                                                // provider never receives partly built data.
                                                insertionData.Roof = rafter;
                                                insertionData.RidgeBoundary = ridge;
                                                insertionData.Datum = datum;
                                                insertionData.GirderInstance = girder;

                                                return _girderInsertionDataByConfigProvider.Provide(insertionData);
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                 // This message is shown when no roof element comes back for the
                                 // side beams. It uses the same message key as the missing
                                 // side-beam case.
                                 MessageBoxUtilities.ShowMessage1(Localization.GetString("messageInitialSideBeamsWereNotFoundModifyFail"),
                                                System.Windows.Forms.MessageBoxIcon.Warning);
                            }
                        }
                        else
                        {
                            MessageBoxUtilities.ShowMessage1(Localization.GetString("messageInitialSideBeamsWereNotFoundModifyFail"),
                                System.Windows.Forms.MessageBoxIcon.Warning);
                        }
                    }
                }
            }
               
        }
        catch
        {
        }

        // Every failed step reaches this line, including any exception swallowed above.
        return null;
    }
}
