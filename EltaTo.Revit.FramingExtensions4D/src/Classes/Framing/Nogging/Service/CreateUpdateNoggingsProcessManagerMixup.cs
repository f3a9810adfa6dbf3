/*
 * Creates the noggings of one wall frame in a fixed sequence of passes: long verticals, long
 * horizontals, removal of horizontals that hit plates, short verticals, short horizontals,
 * verticals split by other elements, deferred long verticals, the free vertical manager and cut
 * openings. Each pass walks a group of managers, skips those with InsertNoggings off or failing
 * the pass's predicate, and hands the rest to NoggingsUpdater.CreateUpdateNoggings with the shared
 * frame polygon, opening boxes and vertical stud symbol. A pass returns true only when the
 * progress dialog is shown and the user has cancelled, and CreateNoggings then stops and returns
 * true. Because passes run in order, earlier noggings already exist in the model when later passes
 * place theirs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Features;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Split;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils.FrameElements.Limits;
using EltaTo.Revit.FramingExtensions4D.Forms;
using Plate = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.ElementUtils;
using Autodesk.Revit.DB;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxEx = EltaTo.Revit.Extentions.Utilities.MessageBoxUtilities;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

public class CreateUpdateNoggingsProcessManagerMixup
{
	/// <summary>
	/// Returns true when the user cancels through the progress dialog, false once every pass has
	/// run. Only T-join boxes flagged IsGap are used, joined to the frame's opening boxes as the
	/// real-height boxes for the horizontal and cut-opening passes; openingBoxes is what the
	/// vertical passes get.
	/// </summary>
	public bool CreateNoggings(WallFramingManager fMngr, List<OrientedXYZBox> tJoinBoxes, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes)
	{
		var autoNoggingSplitter = new AutoNoggingSplitter(reUpdater._frameManager);
		var allIntersections = new List<OrientedXYZBox>();
		var defaultFrameInfo = fMngr.Frame.GetDefaultFrameInfo();
		// Recomputed from the document here, so the horizontal and cut-opening passes see the
		// frame's current openings plus the gaps added on the next line.
		allIntersections = OrientedXyzBoxUtils.GetOpeningBoxes(fMngr.Frame, fMngr.FrameHost.Document, true, false, true, true, null);
		allIntersections.AddRange(tJoinBoxes.FindAll(x => x.IsGap));
		var configurationType = fMngr.Frame.GetDefaultFrameInfo().DefaultCommonFramingSettings.ConfigType;
		NoggingsManagerUtils.InitAllNoggingsManagers(fMngr.FrameHost, fMngr.Frame, defaultFrameInfo, fMngr.FrameHost.Document, false);

		// Stays empty in this method; it is passed to the free vertical and cut-opening passes as
		// their element boxes.
		var openingBoxesFromElements = new List<OrientedBoundingBoxFromElements>();
		NoggingsUpdater.ShouldVerticalNoggingsBePlacedPriorToHorizontal(defaultFrameInfo.VerticalNoggingsConfiguration);
		var vertSym = fMngr.FramingSymbols.VerticalStudSymbol.Symbol;
		var framePolygon = fMngr.GetFramePolygon();
		// True if any inserting manager splits other noggings; a long vertical manager then counts
		// as split by horizontals even when its own OtherElementsSplitsThisNogging is off.
		var horSplitingVerticalExists = fMngr.Frame.NoggingManagers.Managers.Any(nm=> nm.Settings.Settings.InsertNoggings&& nm.Settings.Settings.ThisElementsSplitsOtherNoggings);
		bool VerticalLongIsSplitByHor(NoggingsManager nm) => nm.Settings.Settings.InsertNoggings && NoggingMixupProcessBase.IsUseLongNoggingsVertical(nm) &&(nm.Settings.Settings.OtherElementsSplitsThisNogging || horSplitingVerticalExists);
		// Long vertical managers that horizontals will split; they are held back from the first
		// vertical pass and placed after the horizontal passes. Example: if one inserting manager
		// has ThisElementsSplitsOtherNoggings set, every inserting long vertical manager lands
		// here.
		var verticalLongWithoutOutOfSpace = fMngr.Frame.VerticalNoggingManagers.Managers.Where(nm => VerticalLongIsSplitByHor(nm)).ToList();
		Func<NoggingsManager, bool> verticalLong = nm=> NoggingMixupProcessBase.IsUseLongNoggingsVertical(nm);
		// With no deferred managers the first pass takes every long vertical manager; otherwise it
		// takes only those not split by horizontals.
		if (verticalLongWithoutOutOfSpace.Any())
		{
			verticalLong = nm=> NoggingMixupProcessBase.IsUseLongNoggingsVertical(nm)&& !VerticalLongIsSplitByHor(nm);
		}
		
		// Verticals
		if (CreateVerticalNoggings(fMngr, reUpdater, openingBoxes, framePolygon, vertSym, 
		        nm=> verticalLong(nm)))
			return true;
		
		// Horizontal
		var protBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantOverlapPlates(fMngr.Frame, fMngr.FrameHost);
		// Long horizontals are placed after the first verticals, sharing one splitter and the
		// protection boxes that keep noggings off plates.
		if (CreateHorizontal(fMngr, reUpdater, openingBoxes, framePolygon, allIntersections, vertSym, protBoxes, NoggingMixupProcessBase.IsUseLongNoggings, autoNoggingSplitter)) 
			return true;

		// Removes horizontal nogging beams that intersect a plate; any exception is swallowed so
		// the remaining passes still run.
		try
		{
			var dAndNoggings = new DeleteNoggingIfLessThenMinimalDistanceFromPlates(fMngr.Frame, fMngr.FrameHost);
			var intersectedNoggings = fMngr.Frame.GetHorizontalNoggingBeams(fMngr.FrameHost.Document)
				.Where(nogging => dAndNoggings.IsNoggingIntersectingPlate(nogging))
				.Select(x => x.Id)
				.ToList();
			DocumentUtils.DeleteElements(intersectedNoggings, fMngr.FrameHost.Document);
		}
		catch
		{

		}

		// Verticals
		if (CreateVerticalNoggings(fMngr, reUpdater, openingBoxes, framePolygon, vertSym, nm=> NoggingMixupProcessBase.IsUseShortNoggingsVertical(nm)))
			return true;
		
		// Horizontal
		if (CreateHorizontal(fMngr, reUpdater, openingBoxes, framePolygon, allIntersections, vertSym, protBoxes, NoggingMixupProcessBase.IsUseShortNoggings, autoNoggingSplitter)) 
			return true;
		
		// Verticals
		if (CreateVerticalNoggings(fMngr, reUpdater, openingBoxes, framePolygon, vertSym, nm=> NoggingMixupProcessBase.IsOtherElementsSplitMe(nm)))
			return true;
		
		// Verticals
		if (verticalLongWithoutOutOfSpace.Any())
		{
			// Runs once per deferred manager, each time over all vertical managers that use long
			// verticals, now that horizontals exist to split them.
			foreach (var nm in verticalLongWithoutOutOfSpace)
			{
				if (CreateVerticalNoggings(fMngr, reUpdater, openingBoxes, framePolygon, vertSym, x=> NoggingMixupProcessBase.IsUseLongNoggingsVertical(x)))
					return true;
			}
		}
		
		// Verticals
		if (CreateVerticalFree(fMngr, reUpdater, openingBoxes, framePolygon, vertSym, openingBoxesFromElements)) 
			return true;
		
		// cut openings Verticals
		if (CreateCutOpenings(fMngr, reUpdater, openingBoxes, framePolygon, allIntersections, vertSym, openingBoxesFromElements)) 
			return true;

		// The helpers check for cancellation only before each manager, so a cancel during the last
		// call is caught here.
		if (Progress.IsShown && Progress.WasTerminatedByUser)
			return true;
		return false;
	}

	/// <summary>
	/// Goes over the frame's full NoggingManagers list, not only horizontal ones, and lets the
	/// filter choose long or short. The boxes list goes in as the protection-box argument, the
	/// cut-openings flag is false and the splitter is passed on.
	/// </summary>
	private static bool CreateHorizontal(WallFramingManager fMngr, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes,
		FramePolygon framePolygon, List<OrientedXYZBox> openingBoxesRealHeight, FamilySymbol verticalStudSymbol, 
		List<OrientedBoundingBoxFromElements> boxes, 
		Predicate<NoggingsManager> filter, AutoNoggingSplitter autoNoggingSplitter)
	{
		foreach (var nm in fMngr.Frame.NoggingManagers.Managers)
		{
			if(!nm.Settings.Settings.InsertNoggings || !filter(nm))
			{
				continue;
			}
		    if (Progress.IsShown && Progress.WasTerminatedByUser)
		        return true;
			NoggingsUpdater.CreateUpdateNoggings(nm, framePolygon, fMngr.FrameHost.Document, fMngr.Frame, fMngr.FrameHost,
				fMngr.FrameHostProfile, reUpdater,
				openingBoxes, openingBoxesRealHeight, false, 
				verticalStudSymbol, boxes, autoNoggingSplitter, true);
		}

		return false;
	}
	
	/// <summary>
	/// Every inserting cut-opening manager is handled, with the cut-openings flag true and no
	/// splitter.
	/// </summary>
	private static bool CreateCutOpenings(WallFramingManager fMngr, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes,
		FramePolygon framePolygon, List<OrientedXYZBox> openingBoxesRealHeight, FamilySymbol verticalStudSymbol, 
		List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
	{
		foreach (var nm in fMngr.Frame.CutOpeningNoggingManagers.Managers)
		{
			if(!nm.Settings.Settings.InsertNoggings)
			{
				continue;
			}
			if (Progress.IsShown && Progress.WasTerminatedByUser)
				return true;
			NoggingsUpdater.CreateUpdateNoggings(nm, framePolygon, fMngr.FrameHost.Document, fMngr.Frame, fMngr.FrameHost,
				fMngr.FrameHostProfile, reUpdater,
				openingBoxes, openingBoxesRealHeight, true, verticalStudSymbol, openingBoxesFromElements, null, true);
		}

		return false;
	}
	
	private static bool CreateVerticalFree(WallFramingManager fMngr, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes,
		FramePolygon framePolygon, FamilySymbol verticalStudSymbol, 
		List<OrientedBoundingBoxFromElements> openingBoxesFromElements)
	{
		// A null manager makes the comparison false, so the pass is skipped; both opening-box
		// arguments get the same openingBoxes list.
		if (fMngr.Frame.VerticalFreeNoggingManager?.Settings.Settings.InsertNoggings == true)
		{
			if (Progress.IsShown && Progress.WasTerminatedByUser)	
				return true;
			NoggingsUpdater.CreateUpdateNoggings(fMngr.Frame.VerticalFreeNoggingManager, framePolygon, fMngr.FrameHost.Document, fMngr.Frame, fMngr.FrameHost,
				fMngr.FrameHostProfile, reUpdater,
				openingBoxes, openingBoxes, false, verticalStudSymbol, openingBoxesFromElements, null, true);
		}
		
		return false;
	}
	
	private static bool CreateVerticalNoggings(WallFramingManager fMngr, FramingUpdater reUpdater, List<OrientedXYZBox> openingBoxes,
		FramePolygon framePolygon, FamilySymbol verticalStudSymbol, 
		Predicate<NoggingsManager> filter)
	{
		foreach (var nm in fMngr.Frame.VerticalNoggingManagers.Managers)
		{
			if(!nm.Settings.Settings.InsertNoggings || !filter(nm))
			{
				continue;
			}
			if (Progress.IsShown && Progress.WasTerminatedByUser)
				return true;
			// Protection boxes are built per manager because they depend on that manager.
			var protBoxes = LimiitingFrameBoxesUtils.GetProtectionBoxesCantSecondaryVerticalStud(nm, fMngr.Frame, fMngr.FrameHost, null);
			NoggingsUpdater.CreateUpdateNoggings(nm, framePolygon, fMngr.FrameHost.Document, fMngr.Frame, fMngr.FrameHost,
				fMngr.FrameHostProfile, reUpdater,
				openingBoxes, openingBoxes, false, verticalStudSymbol, protBoxes, null, true);
		}
		return false;
	}
}
