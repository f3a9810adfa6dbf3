/*
 * Extends the top and bottom plate beams of a wall frame into the frame of the wall joined at each
 * core end. Extend runs the start and end connections, all top passes first and then all bottom
 * passes. Each pass checks the join and the plate layout, finds the joined wall's frame on the
 * matching layer, and picks from each frame the plate of every row nearest the core end point. It
 * then hands both sets to the V, L or free-L extender and refreshes formulas on the joined frame's
 * plates. For an F join, a second nearby wall found by SpecialCase gets the same treatment, and
 * each connection swallows its own exceptions so one failure does not stop the others.
 */
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.Extentions.BID.WallJoins.Enums;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Frame.Layers;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB;
using System;
using System.Linq;
using EltaTo.Utilities;
using EltaTo.Geometry;
using EltaTo.CollectionExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update
{
    /// <summary>
    /// Each instance works on one frame and the connection data given to the constructor, while the
    /// public static helpers take their frames as arguments and can be called without an instance.
    /// </summary>
    public class TopBottomExtender
    {
        /// <summary>
        /// Frame whose plates are extended; its FramePanels setting and plate layout gate every
        /// pass.
        /// </summary>
        private TotalFrame Frame { get; set; }
        private CoreConnectionInfo ConnectionInfo { get; set; }
        /// <summary>
        /// Supplies NeededLayer, which selects the layer of the joined wall whose frame the plates
        /// are extended into.
        /// </summary>
        private HostObjectProfileInLayer CurrentWallProfile { get; set; }
        public TopBottomExtender(TotalFrame frame, CoreConnectionInfo connectionInfo, HostObjectProfileInLayer wallsProfile)
        {
            Frame = frame;
            ConnectionInfo = connectionInfo;
            CurrentWallProfile = wallsProfile;
        }
        public void Extend()
        {
            try
            {
                // With FramePanels on, nothing is extended at either end.
                if (!Frame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
                {
                    // The angle check skips straight connections (0 or 180 degrees), and every top
                    // pass runs before any bottom pass.
                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreStartInfo))
                    {
                        ExtendTop(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreEndInfo))
                    {
                        ExtendTop(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreStartInfo))
                    {
                        ExtendBottom(ConnectionInfo.CoreStartInfo, ConnectionInfo.CoreStart);
                    }

                    if (!WallJoinInfo.IsZeroOr180DegreeConnection(ConnectionInfo.CoreEndInfo))
                    {
                        ExtendBottom(ConnectionInfo.CoreEndInfo, ConnectionInfo.CoreEnd);
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// Bottom-plate pass for one core end: checks the join and this frame, resolves the joined
        /// wall's layer and frames, then delegates to the overload below.
        /// </summary>
        private void ExtendBottom(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo == null)
                {
                    return;
                }
                // Only an L WallJoinType qualifies, and a TShape3D connection is excluded even
                // then.
                if (IsJoiningTypeOfWallsAllowed(connectionInfo))
                {
                    if (connectionInfo.ConnectionType != WallConnectionType.TShape3D)
                    {
                        // This frame must have at least two beams in every bottom plate segment
                        // block, while the top path asks for only one.
                        if (ValidateForExtendingBottom(Frame, 2))
                        {
                            // Layer of Wall1 that matches the current profile's needed layer; null
                            // means the joined wall has no such layer and the pass stops.
                            CompoundStructureLayerInfo WallInnerLayerHost = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer).GetCurrentLayer();
                            if (WallInnerLayerHost != null)
                            {
                                Document doc = connectionInfo.Wall1.Document;
                                var frames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo.Wall1);
                                ExtendBottom(connectionInfo, coreEndPoint, WallInnerLayerHost, doc, frames);

                                // For an F join the same layer and core point are reused, and only
                                // the frame list changes to that of the second wall found near
                                // Wall0.
                                if (WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType))
                                {
                                    Wall specialCaseWall2 = SpecialCase(doc, connectionInfo.Wall0, connectionInfo.Wall0End, connectionInfo.Wall1, this.CurrentWallProfile);
                                    if (specialCaseWall2 != null)
                                    {
                                        frames = TotalFrameUtils.GetTotalFramesFromElement(specialCaseWall2);
                                        ExtendBottom(connectionInfo, coreEndPoint, WallInnerLayerHost,doc, frames);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }

        /// <summary>
        /// Extends this frame's bottom plates against the frame from the list that lies on
        /// intersectingLayer.
        /// </summary>
        private void ExtendBottom(WallJoinInfo connectionInpo, XYZ coreEndPoint, CompoundStructureLayerInfo intersectingLayer, Document doc, System.Collections.Generic.List<TotalFrame> frames)
        {
            // Takes the first frame whose layer compares equal; the result is null when frames is
            // null or none match.
            TotalFrame tButtFrame = frames?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
            // This one check covers null, FramePanels on both frames, the plate count on both
            // frames and equal bottom plate height, in the same way as the top path.
            if (ValidateForExtendingBottom(Frame, tButtFrame))
            {
                // Each call sets its own lengthen end from its own frame's plates, so the two
                // frames can extend different ends.
                var bottomBeams = GetBeamsForExtendingBottom(tButtFrame, doc, out string lenthenEndButt, coreEndPoint);
                var list = GetBeamsForExtendingBottom(this.Frame, doc, out string lenthenEnd, coreEndPoint);
                // Wall0JoinType picks the extender: a V join also gets both frames' bottom plate
                // heights, an L join goes to ExtendL, and any other type goes to ExtendLFree.
                if (WallJoinTypeUtils.IsVJoin(connectionInpo.Wall0JoinType))
                {
                    new TopBottomVJoinExtender().ExtendV(connectionInpo, list, lenthenEnd, lenthenEndButt, bottomBeams, Frame.GetBottom_Plate_h(), tButtFrame.GetBottom_Plate_h(),Frame,tButtFrame);
                }
                else if (WallJoinTypeUtils.IsLJoin(connectionInpo.Wall0JoinType))
                {
                    new TopBottomLJoinExtender().ExtendL(doc, list, lenthenEnd, lenthenEndButt, bottomBeams,  Frame, tButtFrame);
                }
                else
                {
                    new TopBottomLJoinExtender().ExtendLFree(doc, list, lenthenEnd, lenthenEndButt, bottomBeams, Frame, tButtFrame);
                }
                // Formulas are refreshed for both ends of the connecting frame's selected plates,
                // after the extender has run.
                CalculateFormulasForConnectedFrame(bottomBeams, tButtFrame);
            }
        }

        /// <summary>
        /// Flattens the row tuples into single plates and recalculates each one against
        /// connectingFrame; any exception is caught here, so the calling pass still completes.
        /// </summary>
        private void CalculateFormulasForConnectedFrame(System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>> beamsForExtendingConnectingFrame, TotalFrame connectingFrame)
        {
            try
            {
                beamsForExtendingConnectingFrame.SelectMany(x => x.Item2).ForEachExt(plate =>
                {
                    BeamAutoParameterFiller.AutoCalculateFormulas(plate, connectingFrame, CalculateFormulasForEnds.Both);
                });
            }
            catch { }
        }

        /// <summary>
        /// Top-plate pass for one core end, mirroring the bottom pass apart from requiring one beam
        /// per segment in this frame.
        /// </summary>
        private void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint)
        {
            try
            {
                if (connectionInfo != null && IsJoiningTypeOfWallsAllowed(connectionInfo))
                {
                    if (connectionInfo.ConnectionType != WallConnectionType.TShape3D)
                    {
                        if (ValidateForExtendingTop(Frame, 1))
                        {
                            CompoundStructureLayerInfo WallInnerLayerHost = HostObjectProfileInLayerUtils.GetFrameHostsProfileInLayer(connectionInfo.Wall1, CurrentWallProfile.NeededLayer).GetCurrentLayer();
                            if (WallInnerLayerHost != null)
                            {
                                Document doc = connectionInfo.Wall1.Document;
                                var frames = TotalFrameUtils.GetTotalFramesFromElement(connectionInfo.Wall1);
                                ExtendTop(connectionInfo, coreEndPoint, WallInnerLayerHost, doc, frames);

                                if (WallJoinTypeUtils.IsFJoin(connectionInfo.Wall0JoinType))
                                {
                                    Wall specialCaseWall2 = SpecialCase(doc, connectionInfo.Wall0, connectionInfo.Wall0End, connectionInfo.Wall1, this.CurrentWallProfile);
                                    if (specialCaseWall2 != null)
                                    {
                                        frames = TotalFrameUtils.GetTotalFramesFromElement(specialCaseWall2);
                                        ExtendTop(connectionInfo, coreEndPoint, WallInnerLayerHost, doc, frames);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
        }
        /// <summary>
        /// The wall-to-wall join type must be an L join; the per-wall Wall0JoinType is checked
        /// separately later.
        /// </summary>
        private static bool IsJoiningTypeOfWallsAllowed(WallJoinInfo connectionInfo)
        {
            return WallJoinTypeUtils.IsLJoin(connectionInfo.WallJoinType);
        }
        /// <summary>
        /// Same flow as the bottom overload, using top plate beams and top plate heights.
        /// </summary>
        private void ExtendTop(WallJoinInfo connectionInfo, XYZ coreEndPoint, CompoundStructureLayerInfo intersectingLayer, Document doc, System.Collections.Generic.List<TotalFrame> frames)
        {
            TotalFrame tButtFrame = frames?.Find(x => LayerComparer.IsEqual(doc, x.LayerInfo, intersectingLayer));
            if (ValidateForExtendingTop(Frame, tButtFrame))
            {
                var topBeams = GetBeamsForExtendingTop(tButtFrame, doc, out string lenthenEndButt, coreEndPoint);
                var list = GetBeamsForExtendingTop(this.Frame, doc, out string lenthenEnd, coreEndPoint);
                if (WallJoinTypeUtils.IsVJoin(connectionInfo.Wall0JoinType))
                {
                    new TopBottomVJoinExtender().ExtendV(connectionInfo, list, lenthenEnd, lenthenEndButt, topBeams, Frame.GetTop_Plate_h(), tButtFrame.GetTop_Plate_h(),Frame,tButtFrame);
                }
                else if (WallJoinTypeUtils.IsLJoin(connectionInfo.Wall0JoinType))
                {
                    new TopBottomLJoinExtender().ExtendL(doc, list, lenthenEnd, lenthenEndButt, topBeams,  Frame, tButtFrame);
                }
                else
                {
                    new TopBottomLJoinExtender().ExtendLFree(doc, list, lenthenEnd, lenthenEndButt, topBeams, Frame, tButtFrame);
                }
                CalculateFormulasForConnectedFrame(topBeams, tButtFrame);
            }
        }
        /// <summary>
        /// Looks for another wall that meets wall at end wallEndNr in a non-straight, non-L V
        /// connection, and returns the first one that is not dontTakeThis.
        /// </summary>
        private Wall SpecialCase(Document doc, Wall wall, int wallEndNr, Wall dontTakeThis, HostObjectProfileInLayer wall0Profile)
        {
            try
            {
                // Near walls are gathered by bounding box widened by the wall's allowed offset, so
                // candidates still need the end connection check below.
                double offset = EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallConnectionUtilities.GetAllowedOffset(wall);
                foreach (var item in EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallConnectionUtilities.GetNearWallsByBbox(doc, wall, offset))
                {
                    if (item is Wall nearWall)
                    {
                        if (nearWall.Id != wall.Id && EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallCoreConnectionUtilities.IsConnectionValidAgainstRules(wall, nearWall))
                        {
                            // The connection must be by ends, and its simplified type must be
                            // VShape3D.
                            if (EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallConnectionUtilities.ConnectingByEndsCallOnlyPrechecked(wall, nearWall, out int startIndex, out int endIndex, out EltaTo.Revit.Extentions.BID.WallJoins.Enums.WallConnectionType wallConnectionSimplified, out Wall leftWall, out Wall rightWall))
                            {
                                if (wallConnectionSimplified == WallConnectionType.VShape3D)
                                {
                                    // The connection must sit at the same end of wall that the
                                    // join info refers to.
                                    if (startIndex == wallEndNr)
                                    {
                                        if (!EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallJoinInfo.IsZeroOr180DegreeConnection(wall, nearWall, startIndex, endIndex))
                                        {
                                            if (!EltaTo.Revit.FramingExtensions4D.Classes.Utils.WallCoreConnectionUtilities.IsLTypeJoin(doc, wall, nearWall,startIndex, wall0Profile))
                                            {

                                                // Wall1 is skipped because the caller has already
                                                // extended against it.
                                                if (nearWall.Id != dontTakeThis.Id)
                                                {
                                                    return nearWall;
                                                }
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            { }
            // Null when no candidate passes or any step throws; callers then skip the second pass.
            return null;
        }

        /// <summary>
        /// Reads the frame's top plate beams in rows and selects, per row, the plate nearest a
        /// plane built from the frame's LeftToRight direction and the core end point.
        /// </summary>
        public static System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>> GetBeamsForExtendingTop(TotalFrame frame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                var topBeams = frame.GetTopProfileBeamsInRows(doc);
                var startPlane = PlaneUtils.NewPlane(frame.CommonWallFrameInfo.FrameV.LeftToRight, coreEndPoint);
                return GetBeamsForExtending(out lengthenEnd, startPlane, topBeams);
            }
            catch { }
            // After an exception the caller gets an empty row list and an empty lengthen end.
            lengthenEnd = string.Empty;
            return new System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>>();
        }
        /// <summary>
        /// Bottom counterpart of GetBeamsForExtendingTop, with the same empty result after an
        /// exception.
        /// </summary>
        public static System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>> GetBeamsForExtendingBottom(TotalFrame connectingFrame, Document doc, out string lengthenEnd, XYZ coreEndPoint)
        {
            try
            {
                System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<System.Collections.Generic.List<FamilyInstance>>>> bottomBeams = connectingFrame.GetBottomProfileBeamsInRows(doc);
                var startPlane = PlaneUtils.NewPlane(connectingFrame.CommonWallFrameInfo.FrameV.LeftToRight, coreEndPoint);
                return GetBeamsForExtending(out lengthenEnd, startPlane, bottomBeams);
            }
            catch { }
            lengthenEnd = string.Empty;
            return new System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>>();
        }
        /// <summary>
        /// Merges rows that share a key, then returns one row per merged key holding the plate
        /// nearest startPlane from each plate list, and sets lenthenEnd from the plate nearest the
        /// plane overall.
        /// </summary>
        private static System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>> GetBeamsForExtending(out string lenthenEnd, Plane startPlane, System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<System.Collections.Generic.List<FamilyInstance>>>> beamsForCope)
        {
            var mergedRows = new System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<System.Collections.Generic.List<FamilyInstance>>>>();
            // Rows are merged in order of first appearance: keys 3, 1, 3 give a merged row 3
            // holding both lists of row 3, followed by row 1.
            foreach (var item in beamsForCope.GroupBy(x => x.Item1))
            {
                mergedRows.Add(new System.Tuple<int, System.Collections.Generic.List<System.Collections.Generic.List<FamilyInstance>>>(item.Key, item.SelectMany(x => x.Item2).ToList()));
            }

            beamsForCope = mergedRows;
            // The start end is the default, and only the overall result checked below switches it.
            lenthenEnd = GLOBAL_PARAMETERS.BEAM_LENGTHEN_START;
            FamilyInstance plateSelected = null;
            // The returned value reports which end of the nearest plate across all rows faces the
            // plane; it alone decides the lengthen end for every row.
            int reversed = DistanceToPlaneUtils.GetEndPointClosestToPlane(startPlane, beamsForCope.SelectMany(x => x.Item2.SelectMany(y => y)).ToList(), out plateSelected);
            System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>> rows = new System.Collections.Generic.List<System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>>();
            for (int i = 0; i < beamsForCope.Count; i++)
            {
                // Output rows are keyed by position, not by original key, so the merged keys 3 and
                // 1 from the example become 0 and 1.
                var row = new System.Tuple<int, System.Collections.Generic.List<FamilyInstance>>(i, new System.Collections.Generic.List<FamilyInstance>());
                foreach (var plateList in beamsForCope[i].Item2)
                {
                    FamilyInstance reversedElement = null;
                    // Only the out plate is used here, and the end index for this list is ignored;
                    // lists yielding no plate are left out of the row.
                    DistanceToPlaneUtils.GetEndPointClosestToPlane(startPlane, plateList, out reversedElement);
                    if (reversedElement != null)
                    {
                        row.Item2.Add(reversedElement);
                    }
                }
                rows.Add(row);
            }
            // A result of 1 selects the end, and -1 or any other value keeps the start.
            if (reversed != -1 && reversed == 1)
            {
                lenthenEnd = GLOBAL_PARAMETERS.BEAM_LENGTHEN_END;
            }

            return rows;
        }
        /// <summary>
        /// Both frames must exist and both must have FramePanels off before plate counts and
        /// heights are compared.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame tFrame, TotalFrame tButtFrame)
        {
            try
            {
                if (tFrame != null && tButtFrame != null && !tFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && !tButtFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
                {
                    return ValidateForExtendingTopCountAndHeight(tFrame, tButtFrame);
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// The main frame needs two beams per top segment, or one when
        /// SPLIT_WHEN_NON_MAIN_WALL_TB_1 is set, and the butt frame needs buttMinPlateCount, which
        /// defaults to two.
        /// </summary>
        public static bool ValidateForExtendingTopCountAndHeight(TotalFrame mainFrame, TotalFrame buttFrame, int buttMinPlateCount = 2)
        {
            try
            {
                if (mainFrame != null && buttFrame != null)
                {
                    int minPlateCt = 2;
                    if (GLOBAL_SETTINGS.SPLIT_WHEN_NON_MAIN_WALL_TB_1)
                    {
                        minPlateCt = 1;
                    }
                    if (ValidateForExtendingTop(mainFrame, minPlateCt))
                    {
                        if (ValidateForExtendingTop(buttFrame, buttMinPlateCount))
                        {
                            if (TopBottomExtender.ValidateHeightTop(mainFrame, buttFrame))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }
            return false;
        }
        public static bool ValidateHeightTop(TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            // Compares the start Z of each frame's first top plate segment within
            // SPLIT_TOPBOTTOM_TRESHOLD; an empty segment list makes First throw, which the calling
            // validators turn into false.
            return currentFrame.GetTopPlateSegments().First().ProfileCurve.GetStartPoint().Z.IsDoublesEqual(connectingFrame.GetTopPlateSegments().First().ProfileCurve.GetStartPoint().Z, GLOBAL_SETTINGS.SPLIT_TOPBOTTOM_TRESHOLD);
        }
        /// <summary>
        /// True when every top plate segment runs along the frame's LeftToRight direction and its
        /// block holds at least minPlateCount beams.
        /// </summary>
        public static bool ValidateForExtendingTop(TotalFrame connectingFrame, int minPlateCount = 1)
        {
            try
            {
                if (connectingFrame != null)
                {
                    var verticalDirection = connectingFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    // All returns true for an empty segment list, so a frame with no top plate
                    // segments passes this check.
                    if (connectingFrame.GetTopPlateSegments().All(x =>
                        {
                            if (x.IsParallel(verticalDirection))
                            {
                                var setting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, connectingFrame, StudType.TopStud);
                                if (setting == null)
                                {
                                    return false;
                                }
                                // A null block or definition makes the lifted comparison false, so
                                // that segment fails.
                                return setting.Block?.Definition?.GetTotalBeamCount() >= minPlateCount;
                            }
                            return false;
                        })
                        )
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// Bottom counterpart of the two-frame top check: null or FramePanels on either frame gives
        /// false.
        /// </summary>
        public static bool ValidateForExtendingBottom(TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            try
            {
                if (currentFrame != null && connectingFrame != null && !currentFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels && !connectingFrame.DefaultFrameInfo.DefaultCommonFramingSettings.FramePanels)
                {
                    return ValidateForExtendingBottomCountAndHeight(currentFrame, connectingFrame);
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Uses the same plate-count rules as the top variant, with the setting lowering the main
        /// frame's requirement from two to one.
        /// </summary>
        public static bool ValidateForExtendingBottomCountAndHeight(TotalFrame mainFrame, TotalFrame buttFrame, int tButtMinPlateCount = 2)
        {
            try
            {
                if (mainFrame != null && buttFrame != null)
                {
                    int minPlateCt = 2;
                    if (GLOBAL_SETTINGS.SPLIT_WHEN_NON_MAIN_WALL_TB_1)
                    {
                        minPlateCt = 1;
                    }
                    if (ValidateForExtendingBottom(mainFrame, minPlateCt))
                    {
                        if (ValidateForExtendingBottom(buttFrame, tButtMinPlateCount))
                        {
                            if (ValidateHeightBottom(mainFrame, buttFrame))
                            {
                                return true;
                            }
                        }
                    }
                }
            }
            catch { }
            return false;
        }
        /// <summary>
        /// Compares the start Z of each frame's first bottom segment within the threshold; an empty
        /// list throws, and the callers' catch turns that into false.
        /// </summary>
        public static bool ValidateHeightBottom(TotalFrame currentFrame, TotalFrame connectingFrame)
        {
            return currentFrame.GetBottomPlateSegments(true).First().ProfileCurve.GetStartPoint().Z.IsDoublesEqual(connectingFrame.GetBottomPlateSegments(true).First().ProfileCurve.GetStartPoint().Z, GLOBAL_SETTINGS.SPLIT_TOPBOTTOM_TRESHOLD);
        }
        /// <summary>
        /// Same rule as the top check, applied to the bottom segments and BottomStud settings, with
        /// a default minimum of two beams.
        /// </summary>
        public static bool ValidateForExtendingBottom(TotalFrame connectingFrame, int minPlateCount = 2)
        {
            try
            {
                if (connectingFrame != null)
                {
                    var verticalDirection = connectingFrame.CommonWallFrameInfo.FrameV.LeftToRight;
                    if (connectingFrame.GetBottomPlateSegments(true).All(x =>
                    {
                        if (x.IsParallel(verticalDirection))
                        {
                            var setting = PlateSegmentSeparateBlock.GetSegmentPlateSetting(x, connectingFrame, StudType.BottomStud);
                            if (setting == null)
                            {
                                return false;
                            }
                            return setting.Block?.Definition?.GetTotalBeamCount() >= minPlateCount;
                        }
                        return false;
                    })
                        )
                    {
                        return true;
                    }
                }
            }
            catch { }
            return false;
        }
    }
}
