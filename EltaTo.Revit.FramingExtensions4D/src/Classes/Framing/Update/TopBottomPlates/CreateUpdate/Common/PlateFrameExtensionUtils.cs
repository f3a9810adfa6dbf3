/*
 * Extension methods on TotalFrame that read plate counts, heights and flange lengths for a profile
 * segment. Most look up the segment's plate setting through
 * PlateSegmentSeparateBlock.GetSegmentPlateSetting for a stud type and read its block. Others hand
 * heights and flange lengths to the bottom or top insert line calculators. The two flange getters
 * can also rescale their result by the cosine of the host slope when asked for a recalculated
 * size.
 */
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Utilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common
{
    /// <summary>
    /// Class provides methods to extend TotalFrame
    /// </summary>
    public static class PlateFrameExtensionUtils
    {
        /// <summary>
        /// Counts the beams in the block definition of the segment's bottom-stud plate setting;
        /// GetTopPlateCount and GetPlateCount do the same for the top stud and for a given stud
        /// type.
        /// </summary>
        public static int GetBottomPlateCount(this TotalFrame frame, ProfileSegment plateSegment)
        {
            return
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, StudType.BottomStud).Block.Definition.GetTotalBeamCount();
        }

        /// <summary>
        /// Passes the bottom-stud setting's block, or null when no setting is found, to
        /// GetToLastConnectableMidPoint together with the static document; the top variant below
        /// uses the top-stud setting.
        /// </summary>
        public static double GetBottomPlateExtendDistanceFromLastConnectableCenterToBottom(
            this TotalFrame frame, ProfileSegment plateSegment)
        {
            return ProfileInsertLineCalculator.GetToLastConnectableMidPoint(
                frame,
                GLOBAL_SETTINGS.DocumentStatic,
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, StudType.BottomStud)?.Block);
        }

        public static int GetTopPlateCount(this TotalFrame frame, ProfileSegment plateSegment)
        {
            return
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, StudType.TopStud).Block.Definition
                    .GetTotalBeamCount();
        }

        public static int GetPlateCount(this TotalFrame frame, ProfileSegment plateSegment, StudType plateType)
        {
            return
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, plateType).Block.Definition
                   .GetTotalBeamCount();
        }

        public static double GetTopPlateExtendDistanceFromLastConnectableCenterToTop(this TotalFrame frame, ProfileSegment plateSegment)
        {
            return ProfileInsertLineCalculator.GetToLastConnectableMidPoint(
                frame,
                GLOBAL_SETTINGS.DocumentStatic,
                PlateSegmentSeparateBlock.GetSegmentPlateSetting(plateSegment, frame, StudType.TopStud)?.Block);
        }

        /// <summary>
        /// The row count comes from CustomJoinToBeamsBinder for the setting's block, which is null
        /// when the segment has no setting for this stud type.
        /// </summary>
        public static int GetPlateRowCount(this TotalFrame frame, ProfileSegment plateSegment, StudType plateType)
        {
            return
                CustomJoinToBeamsBinder.GetRowCount(
                    PlateSegmentSeparateBlock
                        .GetSegmentPlateSetting(plateSegment, frame, plateType)?.Block);
        }

        #region AdditionalPlateMethods

        /// <summary>
        /// Both plate height getters return the frame's current layer width, so bottom and top give
        /// the same value.
        /// </summary>
        public static double GetBottom_Plate_h(this TotalFrame frame)
        {
            return frame.GetCurrentLayerWidth();
        }

        public static double GetTop_Plate_h(this TotalFrame frame)
        {
            return frame.GetCurrentLayerWidth();
        } 

        /// <summary>
        /// Return bottom plate height
        /// </summary>
        public static double GetBottomPlateTotalHeight(this TotalFrame frame, Document doc,
            ProfileSegment blockSegment = null)
        {
            return BottomProfileInsertLineCalculator.GetBlockHeight(frame, doc, blockSegment, true);
        }

      
        /// <summary>
        /// Returns the same fixed distance on every call; neither argument changes the result.
        /// </summary>
        public static double GetCutOnEndsSearchDistance(TotalFrame frame, bool takeRealSizeNotRecalculated = false)
        {
            return 0.328;
        }

        internal static double GetTopPlateTotalHeight(this TotalFrame frame, Document doc,
            ProfileSegment blockSegment = null)
        {
            return TopProfileInsertLineCalculator.GetBlockHeight(frame, doc, blockSegment, true);            
        }

        /// <summary>
        /// The calculator result is returned as is by default; only when
        /// takeRealSizeNotRecalculated is false can it be rescaled by the host slope.
        /// </summary>
        public static double GetLastConnectableElementFlangeTopPlate(this TotalFrame frame, ProfileSegment blockSegment,
            Document doc, bool takeRealSizeNotRecalculated = true)
        {
            var length = TopProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, blockSegment, true);
            if (takeRealSizeNotRecalculated)
            {
                return length;
            }

            // For the top plate the flange is divided by the cosine of FrameHostSlope when the top
            // is not rotated by slope, e.g. 0.1 at a 30 degree slope (cos about 0.866) becomes
            // about 0.115.
            if (!frame.IsTopRotateBySlope())
            {                
                return length / DoubleUtilities.SafeCos(frame.CommonWallFrameInfo.FrameHostSlope);                
            }            
            return length;
        }

        public static double GetLastConnectableElementFlangeBottomPlate(this TotalFrame frame,
            Document doc, ProfileSegment plateSegment, bool takeRealSizeNotRecalculated = true)
        {            
            var length = BottomProfileInsertLineCalculator.GetLastConnectableElementFlange(frame, doc, plateSegment, true);
            if (takeRealSizeNotRecalculated)
            {
                return length;
            }

            // Unlike the top plate, the bottom plate divides by the slope cosine only when the
            // bottom is rotated by slope.
            if (frame.IsBottomRotateBySlope())
            {                
                return length / DoubleUtilities.SafeCos(frame.CommonWallFrameInfo.FrameHostSlope);                
            }            
            return length;
        }

        #endregion
    }
    
}
