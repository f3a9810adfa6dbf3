/*
 * Reads and writes the per-plate-type flag that says whether sloped and non-sloped plates are
 * symmetrical, and uses it to classify single segments for the miters. Both segment tests return
 * true only when plates are not symmetrical, the segment is non-null, and the segment's own plate
 * block matches the test. The empty test needs zero beams; the other test needs IsNonCenter. The
 * symmetry check runs first and the null check comes before the block lookup, so a null segment
 * never reaches GetSegmentPlateSetting.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public class PlatesDifferentBlocksHelper
    {
        public static bool IsSegmentWithUnSymmetricEmptyBlock(TotalFrame frame, ProfileSegment plateSegment, StudType plateType)
        {
            return
                !IsPlatesSymmetrical(frame, plateType) &&
                plateSegment != null &&
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, plateType).Block.Definition.GetTotalBeamCount() == 0;
        }

        public static bool IsSegmentNonCenter(TotalFrame frame, ProfileSegment plateSegment, StudType plateType)
        {
            return
                !IsPlatesSymmetrical(frame, plateType) &&
                plateSegment != null &&
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, plateType).Block.Definition.IsNonCenter();
        }

        public static bool IsPlatesSymmetrical(TotalFrame frame, StudType plateType)
        {
            // A null frame passes a null configuration on, which reads as not symmetrical.
            return IsPlatesSymmetrical(frame?.DefaultFrameInfo, plateType);
        }

        /// <summary>
        /// A null configuration, or any plate type other than the four listed, reads as not
        /// symmetrical. BottomPad shares the bottom plate flag with BottomStud, so both always read
        /// the same value.
        /// </summary>
        public static bool IsPlatesSymmetrical(DefaultFrameInfo frameConfiguration, StudType plateType)
        {
            if(frameConfiguration != null)
            {
                switch (plateType)
                {
                    case StudType.TopStud: return frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical;
                    case StudType.BottomStud: return frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical;
                    case StudType.TopCover: return frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical;
                    case StudType.BottomPad: return frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical;
                }
            }
            return false;
        }

        /// <summary>
        /// Does nothing for a null configuration or an unlisted plate type. Writing BottomPad or
        /// BottomStud changes the one shared bottom plate flag.
        /// </summary>
        public static void SetPlatesSymmetrical(DefaultFrameInfo frameConfiguration, StudType plateType, bool value)
        {
            if (frameConfiguration != null)
            {
                switch (plateType)
                {
                    case StudType.TopStud: frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical = value; break;
                    case StudType.BottomStud: frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical = value; break;
                    case StudType.TopCover: frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical = value; break;
                    case StudType.BottomPad: frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical = value; break;
                }
            }
        }
    }
}
