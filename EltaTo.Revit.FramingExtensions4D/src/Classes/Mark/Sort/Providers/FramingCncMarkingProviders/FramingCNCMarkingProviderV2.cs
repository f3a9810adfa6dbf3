/*
 * Builds a FramingCncMarking for the container's UI document, with the host type and
 * connected-beams collector picked from GLOBAL_STATE. The floor check runs first, then roof, and
 * anything else becomes a family host. All three branches share the bounding-plane beam parser,
 * IntersectingBeamsCollectorByBoundingPlanesV2 and the hosted-detail-item marking collector, each
 * freshly created per call.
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
    public class FramingCNCMarkingProviderV2 : IProvider<FramingCncMarking>
    {
        private DocumentContainer _docH;

        public FramingCNCMarkingProviderV2(DocumentContainer docH)
        {
            _docH = docH;
        }

        public FramingCncMarking Provide()
        {
            if (GLOBAL_STATE.IsFloor())
            {
                return new FramingCncMarking(_docH.UiDoc, HostType.Floor, new BeamParserOnlyBoundigPlanesProvider(),
                   new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                   new IntersectingBeamsCollectorByBoundingPlanesV2(), new MarkingInfoCollectorByHostedDetailItem());
            }

            if (GLOBAL_STATE.IsRoof())
            {
                // For roofs, connected beams come from location line intersections at the ends,
                // not from location curve and bounding planes.
                return new FramingCncMarking(_docH.UiDoc, HostType.Roof, new BeamParserOnlyBoundigPlanesProvider(),
                    new ConnectedParsedBeamsCollectorByLocationLineIntersectionsAtEnds(),
                    new IntersectingBeamsCollectorByBoundingPlanesV2(), new MarkingInfoCollectorByHostedDetailItem());
            }

            // Fallback for any state other than floor or roof.
            return new FramingCncMarking(_docH.UiDoc, HostType.Family,
                new BeamParserOnlyBoundigPlanesProvider(), new ConnectedParsedBeamsCollectorByLocationCurveAndBoundingPlanes(),
                new IntersectingBeamsCollectorByBoundingPlanesV2(), new MarkingInfoCollectorByHostedDetailItem());
        }
    }
}
