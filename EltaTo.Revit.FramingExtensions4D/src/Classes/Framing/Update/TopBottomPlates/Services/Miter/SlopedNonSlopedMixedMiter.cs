/*
 * Combines the plate miters into one pass. The empty-block miter runs first, then the non-center
 * miter, then the optional single-item width miter. A later miter overwrites any lengthen an
 * earlier one set on the same segment end.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class SlopedNonSlopedMixedMiter : IPlatesMiter
    {
        private readonly PlatesDifferentSlopedHorizontalCountMiter _oneOfBlocksEmptyMiter;
        private readonly PlatesDifferentSlopedHorizontalCountAndNonCenterMiter _oneOfBlocksNonCenterMiter;
        private readonly IPlatesMiter _singleCountPerpendicularPlatesDifferentTypeMiter;
        
        public SlopedNonSlopedMixedMiter(TotalFrame frame, Document doc,StudType plateType)
        {
            _oneOfBlocksEmptyMiter = new PlatesDifferentSlopedHorizontalCountMiter(frame, plateType);
                _oneOfBlocksNonCenterMiter = new PlatesDifferentSlopedHorizontalCountAndNonCenterMiter(frame, plateType);

                // The third miter exists only if SpecialMiterPerpendicularPlates was on when this
                // object was built; otherwise the null-conditional call in Miter skips it.
                if(frame.CommonWallFrameInfo.ToolsSettings.SpecialMiterPerpendicularPlates)
                    _singleCountPerpendicularPlatesDifferentTypeMiter = new PlatesSlopedNonSlopedSingleItemDifferentWidthMiter(frame, doc, plateType);
        }

        public void Miter<T>(List<T> segments, bool fallbackRotateBySlope) where T : ProfileSegment
        {
            _oneOfBlocksEmptyMiter.Miter(segments, fallbackRotateBySlope);
            _oneOfBlocksNonCenterMiter.Miter(segments, fallbackRotateBySlope);
            _singleCountPerpendicularPlatesDifferentTypeMiter?.Miter(segments, fallbackRotateBySlope);
        }
    }
}
