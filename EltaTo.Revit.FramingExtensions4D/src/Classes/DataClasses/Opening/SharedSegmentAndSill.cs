using System.Collections.Generic;
using System.Xml.Serialization;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// A sill laid along a piece of the bottom edge of openings, with the settings it is laid by
    /// and the openings that share the piece; for a single opening, its own sill.
    /// </summary>
    public class SharedSegmentAndSill
    {
        public SharedSegmentAndSill()
        {
        }

        public SharedSegmentAndSill(FrameOpening fOpening, Document doc, TotalFrame frame)
        {
            Document = doc;
            Frame = frame;
            Sill = fOpening?.OpeningSill;
            var settings = fOpening?.OpeningSettings;
            if (settings != null)
            {
                SillSettings = new SharedSillSettings
                {
                    SillType = settings.SillType,
                    SillLayeredTypes = settings.SillLayeredTypes,
                    CustomConnection = settings.CustomSillType
                };
            }

            SharedSegment = new SharedOpeningSegmentInfo(new SharedOpeningSegment
            {
                SharedBetween = new List<string> { fOpening?.OpeningInfo?.OpeningUID },
                Segment = Sill?.BottomSegment
            });
        }

        public SharedOpeningSegmentInfo SharedSegment { get; set; } = new SharedOpeningSegmentInfo();

        public OpeningSill Sill { get; set; } = new OpeningSill();

        public SharedSillSettings SillSettings { get; set; } = new SharedSillSettings();

        [XmlIgnore]
        public Document Document { get; set; }

        [XmlIgnore]
        public TotalFrame Frame { get; set; }

        public bool IsCustom()
        {
            return SillSettings?.SillType == OpeningSillType.CustomSillType;
        }

        public bool ContainsSegmentByOpeningUid(string openingUid)
        {
            return SharedSegment?.IsSharedBy(openingUid) == true;
        }

        /// <summary>
        /// How deep the sill's members reach under the edge, across the sill.
        /// </summary>
        public double GetSillHeight()
        {
            var segment = Sill?.BottomSegment;
            return segment?.GetBeamsExtent(Document ?? GLOBAL_SETTINGS.DocumentStatic,
                segment.GetStackVector(Frame?.CommonWallFrameInfo?.FrameV?.Normal ?? XYZ.BasisY, false)) ?? 0;
        }

        /// <summary>
        /// How far under the sill's underside, where the bottom cripples end, the members below
        /// the sill stop: the opening's bottom offset; the height of the sill's members, when it
        /// has any, is given out.
        /// </summary>
        public double GetTopOffsetForBottomTrimmer(double openingBottomOffset, out double sillHeight)
        {
            sillHeight = Sill != null && Sill.HasSillBeams(Document ?? GLOBAL_SETTINGS.DocumentStatic) ? GetSillHeight() : 0;
            return openingBottomOffset;
        }
    }
}
