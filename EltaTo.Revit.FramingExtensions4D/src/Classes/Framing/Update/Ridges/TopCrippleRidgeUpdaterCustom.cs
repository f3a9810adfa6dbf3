/*
 * Adapts custom stud placement for ridge cripples: every family symbol is allowed, and the items
 * to place come from analysing the ridge block's custom join with a zero normal and distance.
 * GetInsertLine casts downward from each insert line's end 1 against elements and opening headers.
 * It rebuilds the line from the hit point up to that end and stores the hit; without a hit the
 * line is cleared. UpdateParameters then sets common parameters, rotation and roof slope, and uses
 * the stored hit's element as the element below for start data and bottom slope. It therefore
 * depends on the hit left by the latest GetInsertLine, or on the constructor's value.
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

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Ridges;

public class TopCrippleRidgeUpdaterCustom : StudCustomUpdater
{
    #region Private Fields

    private readonly WallFramingManager _frameManager;
    /// <summary>
    /// Not readonly: GetInsertLine overwrites it with each downward hit, and UpdateParameters reads
    /// it.
    /// </summary>
    private PointAndElement? _bottomIntersectCustom;

    private readonly RidgeBlock _ridgeBlock;

    #endregion

    #region Constructors

    public TopCrippleRidgeUpdaterCustom(StudsUpdaterCustom updater, WallFramingManager frameManager,
        PointAndElement? bottomIntersectCustom, RidgeBlock ridgeBlock)
        : base(updater, frameManager, ridgeBlock.Block)
    {
        _frameManager = frameManager;
        _bottomIntersectCustom = bottomIntersectCustom;
        _ridgeBlock = ridgeBlock;
    }

    #endregion

    #region Protected Methods

    protected override bool IsAllowedToPlace(ref IInsertLineData insertLine, FamilySymbol fs)
    {
        return true;
    }

    protected override List<CustomJoinItemAnalyzed> GetItemsToPlace(Document doc)
    {
        // A zero normal and a zero distance go straight into AnalyzeT, with the frame normal given
        // for both normal arguments.
        var normal = XYZ.Zero;
        var distance = 0d;
        var joinAnalyzer = new CustomJoinAnalyzer(_ridgeBlock.Block, _frameManager.Frame.GetCurrentLayerWidth(),
            doc, null, null,null);

        var data = joinAnalyzer.AnalyzeT(normal,
            _frameManager.FrameHost.Fv.LeftToRight, _frameManager.FrameHost.Fv.Normal,
            _frameManager.FrameHost.Fv.Normal, distance);
        return data;
    }

    protected override IInsertLineData? GetInsertLine(VerticalFrameSegment verticalSegment,
        IInsertLineData line, out ProfileSegment? joinsToTopSegment, out ProfileSegment? joinsToBottomSegment)
    {
        // The base computes the line and the out segments; this override only reshapes the line
        // afterward.
        var insertLineData = base.GetInsertLine(verticalSegment, line, out joinsToTopSegment, out joinsToBottomSegment);
        try
        {
            if (insertLineData?.InsertLine != null)
            {
                // The cast starts at end 1 and runs along the negated BottomToTop, with an empty
                // string, StudType.RidgeStud and false. A missing overlay manager or intersector
                // gives null, which clears the line.
                var r = OpeningUpdater.OverlayManagerSingelton?.Intersector?.IntersectWithElementOrOpeningEdgeHeader(
                    insertLineData.InsertLine.GetEndPoint(1),
                    _frameManager.Frame.CommonWallFrameInfo.FrameV.BottomToTop.Negate(), string.Empty, StudType.RidgeStud, _frameManager.FrameHost.Fv.Normal, false);
                if (r != null)
                {
                    _bottomIntersectCustom = r;
                    // Example: for a line from (0,0,3) to (0,0,10) and a hit at (0,0,2), the new
                    // line runs from (0,0,2) to (0,0,10), reaching down to the element found.
                    insertLineData.InsertLine =
                        LineUtils.NewLineBound(r.Point
                            , insertLineData.InsertLine.GetEndPoint(1));
                }
                else
                    insertLineData.InsertLine = null;
            }
        }
        catch
        {
            // An exception also clears the line, so the caller receives a null InsertLine rather
            // than the uncut one.
            if (insertLineData?.InsertLine != null)
            {
                insertLineData.InsertLine = null;
            }
        }

        return insertLineData;
    }

    protected override void UpdateParameters(FamilyInstance? beam,
        CustomJoinItemAnalyzed item, VerticalFrameSegment? segment, ProfileSegment? joinsToTopSegment,
        ProfileSegment? joinsToBottomSegment, FramingBeam fb)
    {
        try
        {
            if (beam != null)
            {
                beam.SetCenterAndOtherCommonParameters(_frameManager.Frame.GetCreateBeamData(), false);
                BeamRotator.RotateStud(_frameManager, beam, fb, item.Item.JoinItemDefinition);
                beam.SetRoofSlope(segment,
                    _frameManager.Frame, ExtendEndsData.GetDefault(), false, true, joinsToTopSegment,
                    joinsToBottomSegment, false, false, true);


                CustomJoinUpdaterUtils.SetRowParameter(beam, item);
                beam.SetRotatedParametersSpecialCase180(item);
                var ridgeIntersectionDeleter = new DeleteTopBottomCrippleIfIntersectsRidge();
                ridgeIntersectionDeleter.Delete(beam);
                // If the hit element is not a FamilyInstance, elementBelow is null and is passed
                // on as such. A null stored hit throws here, and the catch skips the remaining
                // steps.
                var elementBelow = _bottomIntersectCustom.Element as FamilyInstance;
                beam.SetStartData(elementBelow, true, true, true, false, false, true);
                beam.SetBottomSlopeFromElementOnBottom(elementBelow, _frameManager.Frame,
                    _frameManager.Frame.CommonWallFrameInfo.FrameV, reversed: false, customElementSlope: false);
            }
        }
        catch
        {
        }
    }
    #endregion

}
