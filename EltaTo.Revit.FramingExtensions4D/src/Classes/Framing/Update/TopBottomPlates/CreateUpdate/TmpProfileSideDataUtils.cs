/*
 * Builds and adjusts the ProfileSideData that plate creation uses for bottom-side offsets.
 * GetProfileSideData copies the frame host type, host slope and bottom rotate-by-slope flag. It
 * sets an offset only for plates that are not bottom pads.
 * RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope then recomputes that offset for a
 * specific segment, subtracting the segment's recalculated pad height from the frame's bottom
 * offset.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB.Structure;
using DoubleUtilities = EltaTo.Utilities.DoubleUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    public static class TmpProfileSideDataUtils
    {
        public static ProfileSideData GetProfileSideData(TotalFrame frame, bool isBottomPad)
        {
            var sideData = new ProfileSideData
            {
                FrameHostType = frame.CommonWallFrameInfo.FrameHostType,
                FrameHostSlope = frame.CommonWallFrameInfo.FrameHostSlope,
                RotateBySlope = frame.IsBottomRotateBySlope()
            };
            
            // For bottom pads, Offset keeps its default until the refresh method sets it per
            // segment.
            if (!isBottomPad)
            {
                sideData.Offset = frame.GetBottomOffset(true);
            }
            
            return sideData;
        }

        /// <summary>
        /// Changes the passed object in place and returns that same object, so calls can be
        /// chained. A null segment, or an exception, leaves the previous Offset unchanged.
        /// </summary>
        public static ProfileSideData RefreshBottomPadOffsetForCurrentItemIfNotRotateBySlope(this ProfileSideData profileSideData, 
            ProfileSegment bottomSegment, TotalFrame frame)
        {
            try
            {
                if (bottomSegment != null)
                {
                    var bottomPadOfset = BeamCreator.RecalculateBIfNotRotateBySlope(profileSideData.RotateBySlope,
                        frame.CommonWallFrameInfo.FrameV, bottomSegment, profileSideData.GetTotalHeight());

                    // Without rotate-by-slope, the pad offset is scaled by
                    // cos(PitchOnZPlane)/cos(Pitch). For example, bottom offset 10, pad offset 2,
                    // Pitch 60° (cos 0.5) and PitchOnZPlane 0 (cos 1) give 10 − 2/0.5·1 = 6.
                    if (!profileSideData.RotateBySlope)
                    {
                        profileSideData.Offset = frame.GetBottomOffset(true) -
                            bottomPadOfset / DoubleUtilities.SafeCos(bottomSegment.Pitch)
                            * DoubleUtilities.SafeCos(bottomSegment.PitchOnZPlane);
                    }
                    else
                    {
                        // With rotate-by-slope, the recalculated pad offset is subtracted
                        // unscaled, e.g. 10 − 2 = 8.
                        profileSideData.Offset = frame.GetBottomOffset(true) - bottomPadOfset ;
                    }
                }
            }
            catch
            {
            }
            return profileSideData;
        }
        
        
    }
}
