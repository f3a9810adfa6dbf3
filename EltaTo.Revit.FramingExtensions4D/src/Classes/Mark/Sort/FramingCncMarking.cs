using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils.Extensions;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Implementations.MarkingInfoCollectors;
using EltaTo.GeometryAnalyzer.GeometryParsers.BeamParsers.Interfaces;
using EltaTo.ProgressBar;
using EltaTo.Revit.Extentions.InsertElements.ByCategory.RulesConfiguration;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort.Providers.FramingCncMarkingProviders;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities.Extensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    /// <summary>
    /// Writes on each framing member of the tool's hosts where the CNC machine marks it: where the
    /// members that end at it or pass through it cross its axis, and where position layout marks
    /// were placed on it by hand. The positions go to the member's text parameter "CNC Marking
    /// Positions" as distances from the member's start along its axis, in feet, in ascending
    /// order, each once, written with invariant culture and separated by ";". A member without
    /// positions gets an empty text.
    /// </summary>
    public class FramingCncMarking
    {
        public const string MarkingPositionsParameterName = "CNC Marking Positions";

        private const double Tolerance = 0.001;

        private readonly UIDocument _uiDoc;
        private readonly HostType _hostType;
        private readonly BeamParserOnlyBoundigPlanesProvider _beamParser;
        private readonly IConnectedParsedBeamsCollector _connectedBeamsCollector;
        private readonly IIntersectingBeamsCollector _intersectingBeamsCollector;
        private readonly MarkingInfoCollectorByHostedDetailItem _markingInfoCollector;

        public FramingCncMarking(UIDocument uiDoc, HostType hostType, BeamParserOnlyBoundigPlanesProvider beamParser,
            IConnectedParsedBeamsCollector connectedBeamsCollector, IIntersectingBeamsCollector intersectingBeamsCollector,
            MarkingInfoCollectorByHostedDetailItem markingInfoCollector)
        {
            _uiDoc = uiDoc;
            _hostType = hostType;
            _beamParser = beamParser;
            _connectedBeamsCollector = connectedBeamsCollector;
            _intersectingBeamsCollector = intersectingBeamsCollector;
            _markingInfoCollector = markingInfoCollector;
        }

        /// <summary>
        /// The marker of the active tool's host kind, with the second version of the collectors.
        /// </summary>
        public static FramingCncMarking GetCncMarker(UIDocument uiDoc)
        {
            return new FramingCNCMarkingProviderV2(new DocumentContainer { UiDoc = uiDoc, Doc = uiDoc.Document }).Provide();
        }

        /// <summary>
        /// Hosts of another kind than the marker's are passed over (the floor tool frames floors and
        /// ceilings, the family kind hosts that are family instances); the members of all frames of a
        /// host are taken together. With showProgress the progress window is shown and hidden here,
        /// else a window the caller shows is used. Cancelled when the user stops the progress;
        /// positions written on hosts before stay.
        /// </summary>
        public Result WriteCncPositionsForMarking(List<WallAndFrames> framesByHost, bool showProgress)
        {
            string caption = FramingLocalizationUtils.GetString("cWritePositionsForCNCMarking");
            try
            {
                if (showProgress)
                {
                    Progress.Show(caption, true, false);
                    Progress.ShowCancelButton();
                }

                foreach (var hostAndFrames in framesByHost.Where(x => IsOfHostType(x.FrameHost.DirectFrameHost)))
                {
                    Progress.SetStatus(caption);
                    var beams = hostAndFrames.Frames.SelectMany(f => f.GetAllFrameBeams(_uiDoc.Document, true, false)).ToList();
                    WritePositions(beams);

                    if (Progress.IsShown && Progress.WasTerminatedByUser)
                    {
                        return Result.Cancelled;
                    }
                }
            }
            finally
            {
                if (showProgress && Progress.IsShown)
                {
                    Progress.Hide();
                }
            }

            return Result.Succeeded;
        }

        /// <summary>
        /// Members the parser can't read (no straight location line or no section size) neither get
        /// positions nor give any.
        /// </summary>
        public void WritePositions(List<FamilyInstance> beams)
        {
            var parsed = beams.Select(_beamParser.Parse).Where(x => x != null).ToList();
            foreach (var beam in parsed)
            {
                var positions = _connectedBeamsCollector.Collect(beam, parsed)
                    .Concat(_intersectingBeamsCollector.Collect(beam, parsed))
                    .Select(other => CrossingDistance(beam, other))
                    .Where(x => x.HasValue)
                    .Select(x => x.Value)
                    .Concat(_markingInfoCollector.Collect(beam.E).Select(d => beam.DistanceFromStart(d.GetLocationPointByConnector())))
                    .Where(x => x > -Tolerance && x < beam.LC.Length + Tolerance)
                    .OrderBy(x => x)
                    .ToList();

                var distinct = new List<double>();
                foreach (var position in positions)
                {
                    if (distinct.Count == 0 || position - distinct[distinct.Count - 1] > Tolerance)
                    {
                        distinct.Add(position);
                    }
                }

                FramingParameterUtils.SetParameterValue(beam.E, MarkingPositionsParameterName,
                    string.Join(";", distinct.Select(x => Math.Round(x, 6).ToString(CultureInfo.InvariantCulture))));
            }
        }

        /// <summary>
        /// Distance from the beam's start to the point of its axis nearest the other member's axis;
        /// none for a member that runs parallel to it.
        /// </summary>
        private static double? CrossingDistance(BoundingPlanesParsedBeam beam, BoundingPlanesParsedBeam other)
        {
            XYZ d = beam.LC.Direction;
            XYZ e = other.LC.Direction;
            double b = d.DotProduct(e);
            if (1 - b * b < 1e-9)
            {
                return null;
            }

            XYZ r = beam.LC.GetEndPoint(0) - other.LC.GetEndPoint(0);
            return (b * e.DotProduct(r) - d.DotProduct(r)) / (1 - b * b);
        }

        private bool IsOfHostType(Element host)
        {
            switch (_hostType)
            {
                case HostType.Floor:
                    return host.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Floors ||
                           host.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Ceilings;
                case HostType.Roof:
                    return host.Category?.Id.IntOrLong() == (long)BuiltInCategory.OST_Roofs;
                default:
                    return host is FamilyInstance;
            }
        }
    }
}
