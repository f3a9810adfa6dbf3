using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The header of a single opening seen as a header over an edge piece that only this
    /// opening has, laid by the opening's own header settings.
    /// </summary>
    public class SharedSegmentAndHeader : SharedSegmentAndHeaderSimple
    {
        public SharedSegmentAndHeader()
        {
        }

        public SharedSegmentAndHeader(FrameOpening fOpening, Document doc, TotalFrame frame) : base(doc, frame)
        {
            Header = fOpening?.OpeningHeader;
            var settings = fOpening?.OpeningSettings;
            if (settings != null)
            {
                HeaderSettings = new SharedHeaderSettings
                {
                    HeaderType = settings.HeaderType,
                    HeaderLayeredTypes = settings.HeaderTypes,
                    CustomConnection = settings.CustommHeaderType
                };
            }

            SharedSegment = new SharedOpeningSegmentInfo(new SharedOpeningSegment
            {
                SharedBetween = new List<string> { fOpening?.OpeningInfo?.OpeningUID },
                Segment = Header?.TopSegment
            });
        }
    }
}
