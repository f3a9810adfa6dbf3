/*
 * Rebuilds the beams of one end segment of a wall frame from its custom connection definition. It
 * picks a direction along the wall from the segment's side and prepares the segment's beam slots.
 * It then gets plane vectors at the profile start and offsets a top point by the side and
 * family-symbol offsets. CustomJoinAnalyzer turns the connection into analyzed items from that
 * point. Each item is placed in analyzer order through FrameEndsUpdater.AddBeamMaybe, which
 * carries the previous beam and first join line from item to item. Segment parameters are set
 * last.
 */
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Frame;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    [Serializable]
    public class CustomJoinFramer
    {
        private readonly WallFramingManager _wallFramingManager;
        
        public CustomJoinFramer(WallFramingManager wallFramingManager)
        {
            _wallFramingManager = wallFramingManager;
        }

        /// <summary>
        /// Does nothing when segment or its profile curve is null.
        /// </summary>
        public void UpdateSideProfileBeams(FramingHost frameHost, Document doc, EndFrameSegment segment, Level l, TotalFrame totalWallFrame)
        {

            List<Element> beamsWereReleased = new List<Element>();

            if (segment?.ProfileCurve != null)
            {
                // Cancellation is checked once, before any beam changes, and not between items.
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                {
                    return;
                }

                bool joinSegmentsTogether = false;
                Line firstJoinLine = null;
                XYZ newSetDirection;
                double dimensionInXAxisWithOffsetBySide = totalWallFrame.GetSideOffset(segment.Side);

                // Left segments run from wall start to end, and all other sides run from end to
                // start.
                if (segment.Side == FrameSide.Left)
                {
                    newSetDirection = totalWallFrame.CommonWallFrameInfo.StartToEndDirection.GetXYZ();
                }
                else
                {
                    newSetDirection = totalWallFrame.CommonWallFrameInfo.EndToStartDirection.GetXYZ();
                }

                Element previousBeam = null;

                XYZ fromXYZ = segment.ProfileCurve.GetStartPoint();

                int index = 0;

                // Called with the segment's total beam count before any item is placed.
                UtilsWallPlus.RemoveAddSegmentFramingBeams(segment, 
                    segment.GetTotalBeamCount(),
                    doc);

                XYZ wallZeroZeroXDirection = _wallFramingManager.Frame.CommonWallFrameInfo.FrameV.Normal;

                // The plane at the profile start replaces both the along-wall direction and the
                // wall X direction, and every later step uses those adjusted vectors.
                FrameBasePlaneVectors plane = FrameVectorsAtPoint.GetVectorsAtPointWhenConnectedToOtherFrame(frameHost, fromXYZ,
                    newSetDirection, wallZeroZeroXDirection);
                newSetDirection = plane.YVector;
                wallZeroZeroXDirection = plane.XVector;
                double sideFamilySymbolOffset = new FrameEnds.FrameEndsCalculator(_wallFramingManager).GetSideFamilySymbolOffset(segment.Side);
                // Net offset along the direction is side offset minus symbol offset. Example: 0.5
                // and 0.1 put the top point 0.4 from the profile start.
                var topPoint = fromXYZ + newSetDirection * dimensionInXAxisWithOffsetBySide - newSetDirection * sideFamilySymbolOffset;

                CustomJoinAnalyzer joinAnalizer = new
                    CustomJoinAnalyzer(
                        segment.ConnectionConfig.CustomConnection,
                        _wallFramingManager);

                var frameEndInfos = joinAnalizer.AnalyzeEnd(topPoint, newSetDirection,
                    wallZeroZeroXDirection, segment.GetWallEnd(_wallFramingManager.FrameHost.ParentHost as Autodesk.Revit.DB.Wall));

                foreach (CustomJoinItemAnalyzed frameEndInfo in frameEndInfos)
                {
                    // Projects the item's translation onto the segment direction and adds the same
                    // net offset. Example: projection 1.2, side offset 0.5 and symbol offset 0.1
                    // give 1.6.
                    double currentXAxisValue = ((newSetDirection).DotProduct(frameEndInfo.TranslationFromZeroXAxis)) - sideFamilySymbolOffset +
                                               dimensionInXAxisWithOffsetBySide;
                    // Items not rotated by 90 degrees keep the X basis as their axis.
                    XYZ rotationAxis = XYZ.BasisX;

                    if (frameEndInfo.Item.JoinItemDefinition.Rotate90)
                    {
                        // In the steel tool, rotated items placed near the connected wall turn
                        // about the reversed connection axis from the analyzer. Other rotated
                        // items use the reversed wall X direction.
                        if (frameEndInfo.Item.JoinItemDefinition.RotatedPosition.IsPositionNearConnectedWall()
                            && GLOBAL_STATE.IsSteelTool())
                        {

                            rotationAxis = joinAnalizer.ExternalToConnectionAxis.Negate();

                        }
                        else
                        {
                            rotationAxis = wallZeroZeroXDirection.Negate();
                        }
                    }

                    // firstJoinLine and previousBeam are passed by ref, and beamsWereReleased is
                    // shared, so each placement sees the outcome of the ones before it. index
                    // counts items in analyzer order.
                    FrameEnds.FrameEndsUpdater.AddBeamMaybe(_wallFramingManager.DatumPlane,
                        frameHost,
                        doc,
                        segment,
                        frameEndInfo.Symbol.Symbol,
                        l,
                        totalWallFrame,
                        beamsWereReleased,
                        ref firstJoinLine,
                        newSetDirection,
                        currentXAxisValue,
                        ref previousBeam,
                        index,
                        joinSegmentsTogether,
                        _wallFramingManager.ProtectionBounds,
                        frameEndInfo.Item,
                        frameEndInfo,
                        null,
                        frameEndInfo.TranslationFromXAxisToYAxis,
                        rotationAxis);
                    index++;
                }

                // Runs once, after all items of the segment are placed.
                FrameEnds.FrameEndsUpdater.SetBuildInPlaceAnLinkToWallParameters(segment, doc);
            }
        }
    }
}
