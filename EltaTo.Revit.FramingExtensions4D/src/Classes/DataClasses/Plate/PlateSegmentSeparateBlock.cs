using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate
{
    /// <summary>
    /// The plate settings a plate segment takes: a configuration keeps one block for plates that
    /// run along the frame and a separate one for sloped plates.
    /// </summary>
    public static class PlateSegmentSeparateBlock
    {
        /// <summary>
        /// The settings of the plate kind in the configuration, those of sloped plates when
        /// asked for; null for a kind that is not a plate.
        /// </summary>
        public static PlateSettings GetDefaultPlateBlock(DefaultFrameInfo frameConfiguration, StudType plateType, bool sloped = false)
        {
            if (frameConfiguration == null)
            {
                return null;
            }

            switch (plateType)
            {
                case StudType.TopStud:
                    return sloped ? frameConfiguration.SlopedTopPlateSettings : frameConfiguration.TopPlateSettings;
                case StudType.BottomStud:
                    return sloped ? frameConfiguration.SlopedBottomPlateSettings : frameConfiguration.BottomPlateSettings;
                case StudType.TopCover:
                    return sloped ? frameConfiguration.SlopedTopCoverSettings : frameConfiguration.TopCoverSettings;
                case StudType.BottomPad:
                    return sloped ? frameConfiguration.SlopedBottomPadSettings : frameConfiguration.BottomPadSettings;
                default:
                    return null;
            }
        }

        /// <summary>
        /// The settings for the segment: the sloped block when the segment does not run along
        /// the frame's left-to-right direction.
        /// </summary>
        public static PlateSettings GetSegmentPlateSetting(this ProfileSegment segment, TotalFrame frame, StudType plateType)
        {
            return GetDefaultPlateBlock(frame?.GetDefaultFrameInfo(), plateType, IsSloped(segment, frame));
        }

        public static bool IsSloped(this ProfileSegment segment, TotalFrame frame)
        {
            Curve curve = segment?.ProfileCurve?.GetCurve();
            XYZ leftToRight = frame?.CommonWallFrameInfo?.FrameV?.LeftToRight;
            if (curve == null || leftToRight == null)
            {
                return false;
            }

            return !VectorUtils.IsVectorsEqualAnySideByPointCompare(VectorUtils.GetVectorOfCurve(curve), leftToRight.Normalize(), 1e-6);
        }
    }
}
