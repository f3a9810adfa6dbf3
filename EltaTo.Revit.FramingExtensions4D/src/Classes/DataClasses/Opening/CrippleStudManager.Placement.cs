using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.Cripple;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The studs of the cripple row (laid from left to right, as trimmer studs are) and where
    /// they go on the frame.
    /// </summary>
    public partial class CrippleStudManager : TrimmerStudManager
    {
        /// <summary>
        /// The last stud of the row, on the right end of the zone.
        /// </summary>
        public VerticalFrameSegment GetRightSegment()
        {
            return GetAllSegments().LastOrDefault();
        }

        public TopCrippleSettings GetTopCrippleSettings()
        {
            var settings = new TopCrippleSettings
            {
                DiagonalPlacing = DiagonalPlacingCripple,
                DiagonalOffset = DiagonalOffset
            };
            CopySettings(settings, TopCrippleStudSpacing);
            return settings;
        }

        public BottomCrippleSettings GetBottomCrippleSettings()
        {
            var settings = new BottomCrippleSettings
            {
                AlignBottomCripplesWithTopCripples = AlignBottomCripplesWithTopCripples
            };
            CopySettings(settings, BottomCrippleStudSpacing);
            return settings;
        }

        /// <summary>
        /// Places the studs as the top cripples of an opening's configuration say (the settings
        /// GetTopCrippleSettings gives back).
        /// </summary>
        public void SetTopCrippleSettings(TopCrippleSettings settings)
        {
            DiagonalPlacingCripple = settings.DiagonalPlacing;
            DiagonalOffset = settings.DiagonalOffset;
            SetSettings(settings);
        }

        /// <summary>
        /// Places the studs as the bottom cripples of an opening's configuration say (the settings
        /// GetBottomCrippleSettings gives back).
        /// </summary>
        public void SetBottomCrippleSettings(BottomCrippleSettings settings)
        {
            AlignBottomCripplesWithTopCripples = settings.AlignBottomCripplesWithTopCripples;
            SetSettings(settings);
        }

        /// <summary>
        /// Where the studs go on a zone of this length, by the strategy of the spacing kind, with
        /// the zone's end points on the frame.
        /// </summary>
        /// <remarks>
        /// The spacing and offset are taken as they are set on this manager, also when the bottom
        /// cripples are aligned with the top ones (spacingAndOffsetSetManually).
        /// </remarks>
        public CripplePlacementData GetCripplePlacementData(double length, TotalFrame frame, Document doc, FrameOpening fOpening,
            bool spacingAndOffsetSetManually = false)
        {
            var data = new CriplePlacemendDataCalculationStrategyFactory(this).Create().CalculateTopCrippleData(length);
            var start = GetCrippleStartPoint(frame, doc, false, fOpening);
            if (start != null)
            {
                data.GeomericInfo = new CripplePlacementAdditionalData
                {
                    CrippleZoneStartPoint = start,
                    CrippleZoneEndPoint = start + frame.CommonWallFrameInfo.FrameV.LeftToRight * length,
                    InitialOffset = data.StartOffset
                };
            }

            return data;
        }

        /// <summary>
        /// The left end of the cripple zone: the end toward the frame's start of the header (the
        /// sill for the bottom cripples) the studs stand on; null when it has no beam.
        /// </summary>
        public XYZ GetCrippleStartPoint(TotalFrame frame, Document doc, bool isBottom, FrameOpening fOpening)
        {
            var beams = isBottom ? fOpening?.GetSillBeams(doc, true) : fOpening?.GetHeaderBeams(doc, true);
            var leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            if (beams == null || leftToRight == null)
            {
                return null;
            }

            return beams
                .Select(x => (x.Location as LocationCurve)?.Curve)
                .Where(x => x != null)
                .SelectMany(x => new[] { x.GetEndPoint(0), x.GetEndPoint(1) })
                .OrderBy(x => x.DotProduct(leftToRight))
                .FirstOrDefault();
        }

        /// <summary>
        /// The row's spacing is kept as both spacings, as the placement strategies read the top
        /// one for either row.
        /// </summary>
        private void SetSettings(CrippleSettingsBase settings)
        {
            StudCount = settings.StudCount;
            TopCrippleStudSpacing = settings.Spacing;
            BottomCrippleStudSpacing = settings.Spacing;
            StartOffset = settings.StartOffset;
            SpacingType = settings.SpacingType;
            DistributeBySpacing = settings.DistributeBySpacing;
        }

        private void CopySettings(CrippleSettingsBase settings, double spacing)
        {
            settings.StudCount = StudCount;
            settings.Spacing = spacing;
            settings.StartOffset = StartOffset;
            settings.SpacingType = SpacingType;
            settings.DistributeBySpacing = DistributeBySpacing;
        }
    }
}
