/*
 * Updates a frame's existing noggings using the frame manager, frame, host and document taken from
 * one FramingUpdater, plus one auto splitter built in the constructor. UpdateAllNoggings runs
 * verticals and horizontals in an order chosen from the vertical managers, then cut openings.
 * Every manager passes through UpdateNoggings, which either regenerates it through
 * NoggingsUpdater.CreateUpdateNoggings or deletes its elements when insertion is off. Almost every
 * step sits in an empty catch, so one failing manager does not stop the rest, and cancellation is
 * checked between managers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

public class UpdateNoggingsProcessManager
{
    private readonly WallFramingManager _frameManager;
    protected readonly TotalFrame _frame;
    private readonly FramingHost _frameHost;
    private readonly Document _doc;

    private readonly FramingUpdater _framingUpdater;
    protected AutoNoggingSplitter _autoNoggingSplitter;

    /// <summary>
    /// framingUpdater is dereferenced on the first lines, so it must not be null.
    /// </summary>
    public UpdateNoggingsProcessManager(FramingUpdater framingUpdater)
    {
        _framingUpdater = framingUpdater;
        _frameManager = _framingUpdater._frameManager;
        _frame = _framingUpdater._frame;
        _frameHost = _frameManager.FrameHost;
        _doc = _frameManager.FrameHost.Document;
        // One splitter serves every horizontal manager during an update.
        _autoNoggingSplitter = new AutoNoggingSplitter(framingUpdater?._frameManager);

    }

    /// <summary>
    /// Returns true only on user cancellation. Verticals run before horizontals when
    /// ShouldVerticalNoggingsBePlacedPriorToHorizontal says so, otherwise after;
    /// UpdateVerticalNoggings only returns on cancel, so the check is repeated here.
    /// </summary>
    public virtual bool UpdateAllNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        var isVerticalFirst = NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(_frame.VerticalNoggingManagers);
        if (isVerticalFirst)
        {
            UpdateVerticalNoggings(realOpeningBoxes, (nm)=>true);
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;
        }

        if(UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements, (nm)=>true))
            return true;
        
        if (!isVerticalFirst)
        {
            UpdateVerticalNoggings(realOpeningBoxes, (nm)=>true);
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return true;
        }

        // Cut-opening failures are swallowed and the method still returns false.
        try
        {
            UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
        }
        catch
        {

        }

        return false;
    }

    /// <summary>
    /// Syncs manager counts with the document first, then updates each selected manager with plate
    /// protection boxes and the shared splitter. Returns true on cancellation, otherwise false.
    /// </summary>
    public bool UpdateHorizontalNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements, Predicate<NoggingsManager> filter)
    {
        var protBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(_frame, _frameHost);
        NoggingsManagerUtils.SyncCount(_frameManager.FrameHost.Document, _frame);
        foreach (var nm in _frame.GetNoggingManagers(true, false, false, false))
        {
            try
            {
                // Null managers are skipped; an exception in one manager moves on to the next.
                if(nm==null || !filter(nm))
                    continue;
                Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, false, 
                    _frameManager.FramingSymbols.VerticalStudSymbol.Symbol, protBoxes, _autoNoggingSplitter);
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return true;
            }
            catch
            {
            }
        }

        // After all managers, horizontal nogging beams that intersect a plate are deleted in one
        // call.
        try
        {
            var dAndNoggings = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(_frame, _frameManager.FrameHost);
            var intersectedNoggings = _frame.GetHorizontalNoggingBeams(_doc)
                .Where(nogging => dAndNoggings.IsNoggingIntersectingPlate(nogging))
                .Select(x => x.Id)
                .ToList();
            DocumentUtils.DeleteElements(intersectedNoggings, _doc);
        }
        catch
        {

        }

        return false;
    }

    /// <summary>
    /// Applies the filter to each vertical manager and stops silently on cancellation.
    /// </summary>
    protected void UpdateVerticalNoggings(List<OrientedXYZBox> realOpeningBoxes, Predicate<NoggingsManager> filter)
    {
        try
        {
            foreach (var nm in _frame.VerticalNoggingManagers.Managers)
            {
                if(!filter(nm))
                    continue;
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return;
                UpdateVerticalNoggings(nm, realOpeningBoxes);
            }
        }
        catch
        {
        }
    }

    protected void UpdateVerticalNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes)
    {
        try
        {
            Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
            // Protection boxes are built per manager; realOpeningBoxes serves as both opening
            // lists and no splitter is used.
            var protBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, _frame, _frameManager.FrameHost, null);
            UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, 
                _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,protBoxes, null);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Regenerates when InsertNoggings is on, or when the manager is the VerticalFreeNoggingStud
    /// type and the frame has splitting horizontals; otherwise FrameDeleter removes the manager's
    /// elements. The frame polygon is fetched from the updater on each call, and the last argument
    /// is false where the creation pass passes true.
    /// </summary>
    public void UpdateNoggings(NoggingsManager nm, TotalFrame frame, WallFramingManager frameManager, List<OrientedXYZBox> realOpeningBoxes,
        List<OrientedXYZBox> openingBoxesRealHeight, bool isCutOpenings, FamilySymbol verticalSymbol, List<OrientedBoundingBoxFromElements> openingBoxesFromElements,
        AutoNoggingSplitter autoNoggingSplitter)
    {
        try
        {
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return;
            if (nm.Settings.Settings.InsertNoggings
                || (nm.Settings.Settings.StudsType == StudType.VerticalFreeNoggingStud 
                    && VerticalFreeNoggingsFromHorSplitter.HasSplitingHorizontals(frame)))
            {
                var confType = frame.GetConfigurationType();

                NoggingsUpdater.CreateUpdateNoggings(nm, _framingUpdater.GetFramePolygon(), _doc,
                    frame,
                    _frameHost, frameManager.FrameHostProfile, _framingUpdater,
                    realOpeningBoxes, openingBoxesRealHeight, isCutOpenings, verticalSymbol, openingBoxesFromElements, autoNoggingSplitter, false);
            }
            else
            {
                FrameDeleter.Delete(nm, _doc);
            }
        }
        catch {}
    }

    /// <summary>
    /// Updates one cut-opening manager and swallows any error so the loop continues.
    /// </summary>
    private void UpdateCutOpeningsNoggings(NoggingsManager nm, List<OrientedXYZBox> realOpeningBoxes,
        List<OrientedXYZBox> openingBoxesRealHeight,
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            Progress.SetComment(Localization.GetString("messageUpdatingCutOpenings"));
            // The cut-opening flag is passed as true here, as in the creation pass.
            UpdateNoggings(nm, _frame, _frameManager, realOpeningBoxes, openingBoxesRealHeight, true, 
                _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,openingBoxesFromElements, null);
            if (Progress.IsShown && Progress.WasTerminatedByUser)
                return;
        }
        catch
        {
        }
    }
    /// <summary>
    /// There is no InsertNoggings check here; UpdateNoggings deletes the elements of managers with
    /// insertion off.
    /// </summary>
    protected void UpdateCutOpeningNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedXYZBox> openingBoxesRealHeight, 
        List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            foreach (var nm in _frame.CutOpeningNoggingManagers.Managers)
            {
                if (Progress.IsShown && Progress.WasTerminatedByUser)
                    return;
                UpdateCutOpeningsNoggings(nm, realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
            }
        }
        catch
        {
        }
    }
    
    /// <summary>
    /// Nothing happens when the frame has no free vertical manager; otherwise it is updated with
    /// realOpeningBoxes as both opening lists.
    /// </summary>
    public void UpdateVerticalFreeNoggings(List<OrientedXYZBox> realOpeningBoxes, List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
    {
        try
        {
            if (_frame.VerticalFreeNoggingManager != null)
            {

                Progress.SetComment(Localization.GetString("messageUpdatingNoggings"));
                UpdateNoggings(_frame.VerticalFreeNoggingManager, _frame, _frameManager, realOpeningBoxes, realOpeningBoxes, false, 
                    _frameManager.FramingSymbols.VerticalStudSymbol.Symbol,openingBoxesFromElements, null);
            }
        }
        catch
        {
        }
    }
}
