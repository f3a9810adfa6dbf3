/*
 * Runs the nogging update in ordered passes: vertical then horizontal noggings under the
 * long-nogging selectors, the same pair under the short-nogging selectors, vertical noggings under
 * the split selector, and finally noggings at cut openings. NoggingMixupProcessBase supplies the
 * static selectors handed to each pass, each reading a NoggingsManager's settings. Each long
 * selector is the negation of its short one, so any settings satisfy exactly one of each pair.
 * Between passes the run stops early, returning true, when a shown progress bar was cancelled by
 * the user or a horizontal pass returns true.
 */
using System.Collections.Generic;
using EltaTo.Revit.Extentions.Calculate.Intersections;
using EltaTo.Revit.FramingExtensions4D.Classes.Bounding;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update;
using EltaTo.ProgressBar;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging.Service;

/// <summary>
///   Updates the noggings from the settings. Creates new noggings if needed
/// </summary>
public class UpdateNoggingsProcessMixupManager : UpdateNoggingsProcessManager
{
 #region Constructors

 public UpdateNoggingsProcessMixupManager(FramingUpdater framingUpdater) :
  base(framingUpdater) {}

 #endregion
 #region Public methods

 /// <summary>
 /// Returns true when the run ended early and false once every pass has run.
 /// </summary>
 public override bool UpdateAllNoggings(
  List<OrientedXYZBox> realOpeningBoxes,
  List<OrientedXYZBox> openingBoxesRealHeight,
  List<OrientedBoundingBoxFromElements> openingBoxesFromElements
 )
 {
  UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsUseLongNoggingsVertical);

  if(Progress.IsShown && Progress.WasTerminatedByUser) return true;

  if(UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements,
    NoggingMixupProcessBase.IsUseLongNoggings)) return true;

  UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsUseShortNoggingsVertical);

  if(Progress.IsShown && Progress.WasTerminatedByUser) return true;

  if(UpdateHorizontalNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements,
    NoggingMixupProcessBase.IsUseShortNoggings)) return true;

  // Any settings this selector accepts are also accepted by IsUseShortNoggingsVertical.
  UpdateVerticalNoggings(realOpeningBoxes, NoggingMixupProcessBase.IsOtherElementsSplitMe);

  if(Progress.IsShown && Progress.WasTerminatedByUser) return true;

  // Exceptions from the cut-opening pass are caught here, so the method still returns false after
  // it.
  try
  {
   UpdateCutOpeningNoggings(realOpeningBoxes, openingBoxesRealHeight, openingBoxesFromElements);
  }
  catch {  }

  return false;
 }

 #endregion
}

public class NoggingMixupProcessBase
{
 public static bool IsUseShortNoggings(NoggingsManager nm)
 {
  // Short noggings are used when the bays are short or the long-bay count rule says to use bays
  // for long noggings.
  return nm.Settings.Settings.IsShortBays() || Framing.Update.Nogging.Bays.LongBayCountManager.UseBaysForLongNoggings(nm.Settings.Settings);
 }

 public static bool IsUseLongNoggings(NoggingsManager nm)
 {
  return !IsUseShortNoggings(nm);
 }

 public static bool IsUseShortNoggingsVertical(NoggingsManager nm)
 {
  // Unlike the horizontal selector, this one checks OtherElementsSplitsThisNogging instead of the
  // long-bay count rule.
  return nm.Settings.Settings.IsShortBays() || nm.Settings.Settings.OtherElementsSplitsThisNogging;
 }

 public static bool IsUseLongNoggingsVertical(NoggingsManager nm)
 {
  return !IsUseShortNoggingsVertical(nm);
 }

 public static bool IsOtherElementsSplitMe(NoggingsManager nm)
 {
  return nm.Settings.Settings.OtherElementsSplitsThisNogging;
 }
}
