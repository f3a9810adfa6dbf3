/*
 * Places the beams of a custom T-join connection along the center segment of a T-join in a framed
 * wall layer. CreateUpdate sets the segment's beams for the definition's total beam count and
 * derives a local frame from the connector wall's core curve and the host's orientation.
 * CustomJoinAnalyzer then computes one offset per join item, and each item is handed to
 * TJoinUpdater.AddBeamMaybe. A segment that crosses an opening box loses all its beams instead.
 */
using System;
using System.Collections.Generic;
using EltaTo.Geometry;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    public class CustomTJoinFramer
    {
        
        /// <summary>
        /// Returns true only when the user cancels the progress bar; every other path, including a
        /// caught exception, returns false, so the result signals cancellation rather than success.
        /// A split info, when given, replaces the connector wall's gap with its SplitOffset and
        /// projects both curves onto its split plane.
        /// </summary>
        public bool CreateUpdate(FramingHost frameHost, Document doc, TotalFrame frame,
               TJoinInfo tJoinInfo, Level l, List<OrientedXYZBox> openingBoxes, HostObjectProfileInLayer currentWallProfile,
            SegmentSplitInfo layerGapAsTJoin)
        {
            try
            {

                VerticalFrameSegment seg = tJoinInfo.CenterSegment;
                if (seg?.ProfileCurve != null)
                {
                    // The segment is framed only when its line misses every opening box; otherwise
                    // control falls through to RemoveAllBeams below.
                    if (!OrientedXyzBoxUtils.IsLineIntersectingBoxes(seg.ProfileCurve.GetLine(), openingBoxes, true))
                    {
                        int index = 0;

                        int count = tJoinInfo.ConnectionConfig.CustomConnection.Definition.GetTotalBeamCount();
                        // Called with the definition's total beam count before any beam is placed
                        // by index below.
                        UtilsWallPlus.RemoveAddSegmentFramingBeams(seg, count, doc);

                        if (layerGapAsTJoin?.SplitPlane != null)
                        {
                            // Projecting before the start point is read moves the T-join origin
                            // onto the split plane.
                            seg.ProfileCurve.SetCurve(layerGapAsTJoin.SplitPlane.PushCurveOnPlane(seg.ProfileCurve.GetCurve()));
                        }
                        XYZ wallCenter = seg.ProfileCurve.GetStartPoint();
                        XYZ end = seg.ProfileCurve.GetEndPoint();
                        double wallGap;
                        Curve wallCenterJoined = HostObjectProfileUtilities.GetCoreLayerCurve(tJoinInfo.GetConnectorWall(doc), out wallGap);
                        if (layerGapAsTJoin != null)
                        {
                            // The split offset overrides the core-layer gap returned above, so the
                            // half-gap shift below uses it.
                            wallGap = layerGapAsTJoin.SplitOffset;
                            if (layerGapAsTJoin.SplitPlane != null)
                            {
                                wallCenterJoined = layerGapAsTJoin.SplitPlane.PushCurveOnPlane(wallCenterJoined);
                            }
                        }

                        XYZ crossVector, zVector;
                        TJoinUpdater.GetPuschVectors(frameHost, frame, wallCenter, wallCenterJoined, out crossVector, out zVector);
                        XYZ yvec = frameHost.Fv.Normal;
                        Curve curve = frameHost.ParentHost.GetLocationCurveCurve();
                        // For straight hosts, and when the location curve is null, the cross
                        // direction is forced onto the wall's LeftToRight axis, signed to match
                        // the side of zVector crossed with Z. Arcs keep TJoinUpdater's vector and
                        // use zVector as the y axis instead.
                        if (curve as Arc == null)
                        {
                            if (zVector.CrossProduct(XYZ.BasisZ).IsVectorPointingToSide(frameHost.Fv.LeftToRight, 0))
                            {
                                crossVector = frameHost.Fv.LeftToRight;
                            }
                            else
                            {
                                crossVector = frameHost.Fv.LeftToRight.Negate();
                            }
                        }
                        else
                        {
                            yvec= zVector;
                        }
                        
                        // Cancellation is checked after the segment's beams have been set but
                        // before any beam is placed.
                        if (Progress.IsShown && Progress.WasTerminatedByUser)
                        {
                            return true;
                        }

                        double wHeight = currentWallProfile.GetCurrentLayerWidth();

                        
                        // Shifts the origin by half the gap against crossVector; a gap of 0.2
                        // moves it 0.1 toward -crossVector.
                        XYZ center = wallCenter.Add(crossVector.Negate() * wallGap / 2);
                        CustomJoinAnalyzer customJoinAnalyzer = new CustomJoinAnalyzer(tJoinInfo.ConnectionConfig.CustomConnection,
                                wHeight, doc);
                       

                        foreach (CustomJoinItemAnalyzed item in customJoinAnalyzer.AnalyzeT(center, crossVector, yvec, zVector, wallGap))
                        {

                            // v and v3 start equal; both are passed by ref, together with their
                            // projections onto the layer's profile plane.
                            XYZ v = center.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                            XYZ v3 = center.Add(item.TranslationFromZeroXAxis).Add(item.TranslationFromXAxisToYAxis);
                            bool rotate90 = item.Item.JoinItemDefinition.Rotate90;
                            XYZ xDir = frame.CommonWallFrameInfo.FrameV.LeftToRight;
  
  
                            // On arcs the beam x axis follows the computed cross vector instead of
                            // the frame's LeftToRight.
                            if(curve as Arc != null)
                            {
                                xDir = crossVector;
                            }

                            XYZ yDir = zVector;
                            XYZ zDir = yDir;

                            // Under the wood tool the beam z axis is the reversed frame normal
                            // rather than zVector.
                            if (GLOBAL_STATE.IsWoodTool())
                            {
                                zDir = frameHost.Fv.Normal.Negate();
                            }

                            TJoinUpdater.AddBeamMaybe(frameHost, openingBoxes,
                                  frameHost.ParentHost as Wall, doc, frame, item.Symbol.Symbol, l,
                                  seg, index, ref v, ref v3, tJoinInfo, wHeight, wallGap, null,
                                  currentWallProfile.ProfilePlane.PointProjectionOnPlane(v),
                                  currentWallProfile.ProfilePlane.PointProjectionOnPlane(v3),
                                  xDir, yDir, item, zDir);
                            // Advances once per analyzed item, whether or not AddBeamMaybe places
                            // a beam.
                            index++;

                        }
                        return false;
                    }
                    // Reached when the segment crosses an opening: its existing beams are removed.
                    seg.ProfileCurve.RemoveAllBeams(doc);
                }
            }
            catch (Exception e)
            {
            }
            return false;
        }


    }
}
