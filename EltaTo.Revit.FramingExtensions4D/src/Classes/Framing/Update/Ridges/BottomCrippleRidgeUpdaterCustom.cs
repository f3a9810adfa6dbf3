/*
 * Places the ridge stud of a ridge block below an opening by reusing the custom stud updater steps
 * and changing three of them. GetItemsToPlace analyses the ridge block at the origin in the frame
 * host's axes. GetInsertLine cuts the base insert line at the first element or header edge found
 * straight above its start. UpdateParameters applies the base parameters, removes crossed cripples
 * and ties the stud's end to the element found above. UpdateParameters reads the hit that
 * GetInsertLine stores in _topIntersectCustom, so for each stud GetInsertLine must run first.
 */
using System.Collections.Generic;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Features;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Studs;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.Cripples.Top;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges
{
    /// <summary>
    /// The ridge stud under an opening: the stud of the ridge block runs from its bottom end up
    /// to the sill or element found above it.
    /// </summary>
    public class BottomCrippleRidgeUpdaterCustom : StudCustomUpdater
    {
        private readonly WallFramingManager _frameManager;
        /// <summary>
        /// Not readonly: it starts as the hit given to the constructor and is replaced by each
        /// later hit in GetInsertLine.
        /// </summary>
        private PointAndElement _topIntersectCustom;
        private readonly RidgeBlock _ridgeBlock;

        public BottomCrippleRidgeUpdaterCustom(StudsUpdaterCustom updater, WallFramingManager frameManager,
            PointAndElement topIntersectCustom, RidgeBlock ridgeBlock)
            : base(updater, frameManager, ridgeBlock.Block)
        {
            _frameManager = frameManager;
            _topIntersectCustom = topIntersectCustom;
            _ridgeBlock = ridgeBlock;
        }

        protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
        {
            var joinAnalyzer = new CustomJoinAnalyzer(_ridgeBlock.Block, _frameManager.Frame.GetCurrentLayerWidth(),
                doc, null, null, null);
            return joinAnalyzer.AnalyzeT(XYZ.Zero, _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal,
                _frameManager.FrameHost.Fv.Normal, 0d);
        }

        /// <summary>
        /// Casts upward from the bottom end of the stud line; with nothing above, no stud is
        /// placed.
        /// </summary>
        protected override IInsertLineData GetInsertLine(VerticalFrameSegment verticalSegment,
            IInsertLineData line, out ProfileSegment joinsToTopSegment, out ProfileSegment joinsToBottomSegment)
        {
            // The base line, already cut to the plates, gives the bottom end the upward cast
            // starts from.
            var insertLineData = base.GetInsertLine(verticalSegment, line, out joinsToTopSegment, out joinsToBottomSegment);
            try
            {
                if (insertLineData?.InsertLine != null)
                {
                    // The cast starts at end 0 and runs along the frame's BottomToTop with
                    // StudType.RidgeStud. A missing overlay manager or intersector also gives null
                    // here.
                    var r = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(
                        insertLineData.InsertLine.GetEndPoint(0),
                        _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop, string.Empty, StudType.RidgeStud,
                        _frameManager.FrameHost.Fv.Normal, false);
                    if (r != null)
                    {
                        _topIntersectCustom = r;
                        // Example: a base line from height 0 to 3, with a sill hit at 1.2, becomes
                        // a line from 0 to 1.2, whatever the base line's top end was.
                        insertLineData.InsertLine = LineUtils.NewLineBound(insertLineData.InsertLine.GetEndPoint(0), r.Point);
                    }
                    else
                    {
                        // A null line marks that no stud goes on this segment.
                        insertLineData.InsertLine = null;
                    }
                }
            }
            catch
            {
                // Any failure during the cast also clears the line, so no stud is placed on this
                // segment.
                if (insertLineData?.InsertLine != null)
                {
                    insertLineData.InsertLine = null;
                }
            }

            return insertLineData;
        }

        protected override void UpdateParameters(FamilyInstance beam, CustomJoinItemAnalyzed item, VerticalFrameSegment segment,
            ProfileSegment joinsToTopSegment, ProfileSegment joinsToBottomSegment, FramingBeam fb)
        {
            // All errors are swallowed, so a failure in any step leaves the beam with whatever the
            // earlier steps already did.
            try
            {
                base.UpdateParameters(beam, item, segment, joinsToTopSegment, joinsToBottomSegment, fb);
                // Cripples crossed by this ridge stud are removed before its end is tied to the
                // element above.
                new DeleteTopBottomCrippleIfIntersectsRidge().Delete(beam);
                var above = _topIntersectCustom?.Element as FamilyInstance;
                if (above != null)
                {
                    // With no element above, or one that is not a FamilyInstance, no end data is
                    // set here.
                    beam.SetEndData(above, true, true, true, false, false);
                }
            }
            catch
            {
            }
        }
    }
}
