/*
 * Builds a FramingCncMarking for the UI document held by the container, letting GLOBAL_STATE
 * choose the host type and the connected-beams collector. Floor is tested before roof, and any
 * other state falls back to a family host. Every branch uses the bounding-plane beam parser,
 * IntersectingBeamsCollectorByBoundingPlanesV1 and marking info from hosted detail items, with new
 * instances created on each call.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.IntersectingBeamsCollectors;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using EltaTo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Providers.FramingCncMarkingProviders
{
    public class FramingCNCMarkingProviderV1 : IProvider<FramingCncMarking>
    {
        private DocumentContainer _docH;

        public FramingCNCMarkingProviderV1(DocumentContainer docH)
        {
            _docH = docH;
        }

        public FramingCncMarking Provide()
        {
            if (GLOBAL_STATE.IsFloor())
            {
                    return new FramingCncMarking(_docH.UiDoc, HostType.Floor , new BeamParserOnlyBoundigPlanesProvider(),
                        new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                        new IntersectingBeamsCollectorByBoundingPlanesV1(), new MarkingInfoCollectorByHostedDetailItem());
            }

            if (GLOBAL_STATE.IsRoof())
            {
                // Roofs find connected beams by intersections of location lines at the beam ends,
                // while floors and families use location curve and bounding planes.
                return new FramingCncMarking(_docH.UiDoc, HostType.Roof, new BeamParserOnlyBoundigPlanesProvider(),
                    new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds(),
                    new IntersectingBeamsCollectorByBoundingPlanesV1(), new MarkingInfoCollectorByHostedDetailItem());
            }

            // Reached when the state is neither floor nor roof.
            return new FramingCncMarking(_docH.UiDoc, HostType.Family, new BeamParserOnlyBoundigPlanesProvider(),
                new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                 new IntersectingBeamsCollectorByBoundingPlanesV1(), new MarkingInfoCollectorByHostedDetailItem());
        }
    }
}
