/*
 * Creates or updates the bottom or bottom-pad plate rows of one profile segment, one beam per row
 * item of the connection block set for that segment and stud type. Update reads the block into
 * _customConnection, sizes the segment's beam manager to the block's beam count and, for a valid
 * segment, has a CustomJoinAnalyzer turn the block into row items along axes it builds from the
 * frame and the segment. Each row's line is the segment's line moved by the shared offset and the
 * item's own translations. The row is then placed either as one beam or as the pieces of a split
 * beam, and its parameters are written. An invalid segment loses all its beams, and failures at
 * each level are swallowed.
 */
using System;
using EltaTo.GeometryAnalyzer.ValueObjects;
using System.Collections.Generic;
using EltaTo.ElementUtils;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Plate;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using BeamCreator = EltaTo.Revit.FramingExtensions4D.Classes.Utils.BeamCreator;
using CustomJoinAnalyzer = EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.CustomJoinAnalyzer;
using DoubleUtilities = EltaTo.Utilities.DoubleUtilities;

namespace  EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{

   /// <summary>
   /// Creates or updates the bottom or bottom-pad plate rows of one profile segment from its
   /// configured connection block, including plates split into pieces: the counterpart of the top
   /// plate updater, with the rows stacked up from the bottom of the frame.
   /// </summary>
   public class BottomPlateUpdater
   {
      /// <summary>
      /// Set at the start of each Update and read by GetItemsToPlaceV2WithRotateBySlope, so it
      /// always holds the block of the segment being processed.
      /// </summary>
      private             CustomConnectionBase                   _customConnection;
      private readonly    Document                               _doc;
      private readonly    FrameVectorBase                        _fv;
      private readonly    TotalFrame                             _frame;
      private readonly    WallFramingManager                     _frameManager;
      /// <summary>
      /// A segment is valid when FullTopBottomProfileUpdaterBase.TopProfileIsValid accepts it,
      /// measured along the frame's bottom-to-top vector and the bottom corner ridge setting.
      /// </summary>
      private readonly    Predicate<ProfileSegment>              _isSegmentValidToCreate;
      /// <summary>
      /// Checks each beam and its line against the frame's horizontal and vertical plate limits for
      /// this stud type; a beam that fails is removed.
      /// </summary>
      private readonly    Func<FramingBeam, Curve, bool>         _isSegmentAllowedToCreate;
      private readonly    StudType                               _studType;
      /// <summary>
      /// Gates the writing of the left/right parameter on plates and split pieces.
      /// </summary>
      private             bool                                   _isFinalRoundOfUpdate;

      /// <summary>
      /// Private; instances come from GetUpdater.
      /// </summary>
      private BottomPlateUpdater(WallFramingManager frameManager, StudType studType)
      {
         _studType      = studType;
         _frameManager  = frameManager;
         _frame         = _frameManager.Frame;
         _doc           = _frameManager.FrameHost.Document;
         _fv            = _frameManager.Frame.CommonWallFrameInfo.FrameV;

         _isSegmentValidToCreate = seg => FullTopBottomProfileUpdaterBase.TopProfileIsValid(seg, _fv.BottomToTop, _frame.DefaultFrameInfo.RidgeSettings.IsBottomCornerRidges());
         _isSegmentAllowedToCreate = HorizontalVerticalPlateLimits.Create(_frame, studType).IsSegmentAllowed;
      }
      

      public static BottomPlateUpdater GetUpdater(WallFramingManager frameManager, StudType studType)
      {
         return new BottomPlateUpdater(frameManager, studType);
      }


      /// <summary>
      /// A null segment does nothing; all other work runs inside one catch, so a failure stops the
      /// remaining rows silently.
      /// </summary>
      public void Update(ProfileSegment segment)
      {
         try
         {
            if(segment == null)
               return;
            
            // The block may be null when the segment has no plate setting for this stud type.
            _customConnection = PlateSegmentSeparateBlock.GetSegmentPlateSetting(segment,  _frame, _studType)?.Block;
            
            // The callback adds an empty framing beam to the segment's manager, so the block's
            // beams have entries that the row updates later index by position.
            ProfileSegmentUtils.InitializeSegment(segment,_customConnection.Definition.GetTotalBeamCount() , _doc, (seg, index) =>
            {
               seg.ProfileCurve.FramingBeamsMngr.AddEmptyFramingBeam(_doc);
            });
            
            if (_isSegmentValidToCreate(segment))
            {
               // offsetTranslation is the same for every row; only the item translations differ.
               var items = GetItemsToPlaceV2WithRotateBySlope(segment, out var offsetTranslation);
               var i = 0;
               
               // Bottom plates take the wall side offsets at both ends of this curve before it is
               // copied per row.
               var insertCurve = segment.ProfileCurve.GetCurve();
               
               // Unlike the top plates, the bottom plates take the wall side offsets at both ends.
               FullTopBottomProfileUpdaterBase.AddWallSideOffsetsIfNeeded(segment, insertCurve, _fv.LeftToRight, true, true);
               
               foreach (var item in items)
               {
                  // For example, a shared offset of 0.5 up plus an item moved 0.1 along X and 0.2
                  // along Y moves the segment's line by the sum of all three.
                  var newInsertCurve = insertCurve.CreateTransformed(Transform.CreateTranslation(offsetTranslation + item.TranslationFromZeroXAxis + item.TranslationFromXAxisToYAxis));
                  // Lengthened to the segment's planes after the move, so each row meets the same
                  // end planes at its own height.
                  newInsertCurve = ProfileInsertLineCalculator.LengthenToPlanes(newInsertCurve, segment); //Analytical lines fix
                  // i++ passes the item's position as the beam index, so the k-th item fills the
                  // k-th entry of the manager.
                  UpdateCustomInner(segment, newInsertCurve, i++, i, item);
               }
            }
            else
            {
               // A segment that fails the validity check keeps no plate beams.
               segment.ProfileCurve.RemoveAllBeams(_doc);
            }
         }
         catch
         {
         }
      }



      /// <summary>
      /// Virtual so a subclass can use another offset; here it is the frame's bottom offset.
      /// </summary>
      protected virtual double GetOffset(ProfileSegment segment)
      {
         return _frame.GetBottomOffset(true);
      }


      /// <summary>
      /// Builds the placement frame for the block: Y is the frame normal crossed with the segment's
      /// direction, Z depends on roof slope and rotation by slope, and the start point is the
      /// segment's start moved by the offset.
      /// </summary>
      private List<CustomJoinItemAnalyzed> GetItemsToPlaceV2WithRotateBySlope(ProfileSegment segment, out XYZ offsetTranslation)
      {
         var startPoint = segment.ProfileCurve.GetStartPoint();
         var yAxis = _fv.Normal.CrossProduct(segment.ProfileCurve.GetVector());
         var originalYAxis = yAxis;
         var offset = GetOffset(segment);

         // When the bottom plate does not rotate by slope, distances across the plate are
         // recalculated by BeamCreator for the segment's incline.
         var recalcOtherSide = new Func<double, double>(distance 
            => BeamCreator.RecalculateBIfNotRotateBySlope(_frame.IsBottomRotateBySlope(segment), _fv, segment,
               distance));

         // The applied offset accounts for the bottom plate's slope; it is used only when the segment
         // is not parallel to the wall's vertical.
         var appliedOffset = WallFramingManager.GetBottomPlateAppliedOffset(segment, offset, _frame.IsBottomRotateBySlope(segment));

         //Plate On Ceiling Slab
         if (PlateShouldRotateBySegmentsFace(segment, _frame))
         {
            // On a ceiling slab the rows stack along the face normal, and distances are used
            // unchanged.
            yAxis = segment.CurveFacePlane.Plane.Normal;
            recalcOtherSide = distance => distance;
         }


         if (_studType == StudType.BottomPad)
         {
            // A bottom pad stacks on the opposite side, so the Y axis is flipped.
            yAxis = yAxis.Negate();
         }

         
         // A vertical segment is offset sideways by the unflipped Y axis; any other segment is
         // moved up by the applied offset.
         if (segment.IsParallel(_fv.BottomToTop))
         {
            // originalYAxis is captured before the face-normal and pad changes, so a vertical
            // segment is always offset along the unchanged perpendicular.
            offsetTranslation = originalYAxis * offset;
         }
         else
         {
            offsetTranslation = _fv.BottomToTop * appliedOffset;
         }

         
         // The start point fed to the analyzer carries the same offset as every row's line.
         startPoint += offsetTranslation;


         // When neither branch below applies (zero roof slope and rotation by slope), Z stays the
         // frame normal and no converters are passed.
         Func<double, double> applyYAxisToWallHostFace = null;
         Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> getOurYAxisSymbolSize = null;
         var zAxis = _fv.Normal;
         
         if (!DoubleUtilities.IsZero(segment.RoofSlope))
         {
            var xAxis = _fv.LeftToRight;
            // Z is tilted about the left-to-right axis by the roof slope, and distances measured
            // along the normal are converted to distances along the tilted Z.
            zAxis = Transform.CreateRotation(xAxis, segment.RoofSlope).OfVector(zAxis);

            applyYAxisToWallHostFace = distance => distance.ConvertDistanceInSrcVectorToDistanceInDestVector(_fv.Normal, zAxis);
         }
         else if (!_frameManager.Frame.IsBottomRotateBySlope(segment)) 
         {
            // Without rotation by slope the plate stands on global Z, so distances along the
            // normal are converted to Z and symbol sizes along Y are recalculated against Z.
            zAxis = XYZ.BasisZ;
            applyYAxisToWallHostFace = distanceInYAxis 
               => distanceInYAxis.ConvertDistanceInSrcVectorToDistanceInDestVector(_frame.CommonWallFrameInfo.FrameV.Normal, zAxis);

            getOurYAxisSymbolSize = CustomBlockRotateBySlope.YPlaceByZ(yAxis, zAxis);
         }


         var customJoinAnalyzer = new CustomJoinAnalyzer(_customConnection, _frameManager, 
            recalcOtherSide, 
            applyYAxisToWallHostFace,
            null);
         // The recalculator may be null, set only in the branch without rotation by slope.
         customJoinAnalyzer.SetYAxisSymbolSizeRecalculator(getOurYAxisSymbolSize);


         // Yields the row items with their symbols and translations from the start point.
         var items = customJoinAnalyzer.AnalyzeEnd(startPoint, yAxis, zAxis, -1);

         return items;
      }
      
      /// <summary>
      /// True only for bottom plates that follow the current layer profile, have a face normal, have
      /// rotation by host face allowed, and only when the global state reports floor or roof.
      /// </summary>
      public static bool PlateShouldRotateBySegmentsFace(ProfileSegment segment, TotalFrame frame)
      {
         if (frame.CommonWallFrameInfo.ToolsSettings.FrameLayersByCurrentLayerProfile &&
             segment?.CurveFacePlane?.Plane?.Normal != null 
             && frame.CommonWallFrameInfo.ToolsSettings.RotatePlateByHostFace.AllowBottomPlate())
            return  GLOBAL_STATE.IsFloorRoof();

         return false;
      }

      /// <summary>
      /// Splits are checked only when the manager holds an entry at beamIndex; otherwise the
      /// single-beam path runs.
      /// </summary>
      private void UpdateCustomInner(ProfileSegment segment, Curve insertCurve, int beamIndex, int rowNumber, CustomJoinItemAnalyzed item)
      {
         if (segment?.ProfileCurve?.FramingBeamsMngr?.FramingBeams.Count > beamIndex)
         {
            if (segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex]?.HasSplits() ?? false)
            {
               UpdateSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
               return;
            }
         }
         
         UpdateUnSplitCustomInner(segment, insertCurve, beamIndex, rowNumber, item);
      }

      private void UpdateUnSplitCustomInner(ProfileSegment segment, 
         Curve insertCurve, int beamIndex, int rowNumber, 
         CustomJoinItemAnalyzed item)
      {
         try
         {
            // The entry may hold no element yet, in which case a new beam is created below.
            var newFramingBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex];
            
            var mInstance = newFramingBeam.GetBeam(_doc)as FamilyInstance;
            // A locked beam is left exactly as it is, parameters included.
            if ( BeamCreator.IsBeamLocked(mInstance))
               return;

            if (!_isSegmentAllowedToCreate(newFramingBeam, insertCurve))
            {
               // A beam outside the plate limits is deleted rather than moved.
               newFramingBeam.RemoveAll(_doc);
               return;
            }

            if (mInstance != null)
            {
               // An existing instance is moved to the new line and given the item's symbol,
               // keeping its element.
               UtilsWallPlus.AssignLocationCurve(mInstance, insertCurve, item.Symbol.Symbol,
                  segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
               newFramingBeam.Tag = "Row" + (rowNumber + 1);
            }
            else
            {
               mInstance = CreateBeam(insertCurve, item.Symbol.Symbol);
               var framingBeam = new FramingBeam(mInstance, "") { Tag = "Row" + (rowNumber + 1) };
               // The new wrapper replaces the entry in the manager so later updates find the
               // created beam.
               segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex] = framingBeam;
            }


            // false means the build-in-place settings are always written for a single beam.
            UpdateParameters(segment, insertCurve, item, mInstance, false);
         }
         catch
         {
         }
      }

      private void UpdateSplitCustomInner(ProfileSegment unSplitSegment, 
         Curve unSplitInsertCurve, int beamIndex, int rowNumber,
         CustomJoinItemAnalyzed item)
      {
         try
         {

            var segment = unSplitSegment;
            
            // The single beam is deleted because the split pieces take its place.
            var newBeam = segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].GetBeam(_doc);
            if (newBeam != null) //Always delete existing sing beam if exist.
            {
               DocumentUtils.DeleteElement(newBeam);
            }
            
            
            foreach (var splitFramingBeam in segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].SplittedBeams)
            {
               var currentSplittedBim = splitFramingBeam.GetBeam(_doc)as FamilyInstance;
               // Split flags are read before any initialization of the piece, and are passed on to
               // SetSplitParameters at the end.
               var hadStartSplit = splitFramingBeam.HasStartSplitInfo();
               var hadEndSplit = splitFramingBeam.HasEndSplitInfo();

               // Each piece's line is cut from the row's unsplit line.
               var splitInsertCurve = PlateSplitUpdater.GetSplitInsertCurve(unSplitInsertCurve, splitFramingBeam, _fv);
               
               // When this returns true the piece is skipped untouched.
               if (FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splitFramingBeam, currentSplittedBim, null,
                      false, out var isLockedPosition)) continue;

               if (!_isSegmentAllowedToCreate(splitFramingBeam, splitInsertCurve))
               {
                  splitFramingBeam.RemoveAll(_doc);
                  continue;
               }
               
               if (currentSplittedBim != null)
               {
                  UtilsWallPlus.AssignLocationCurve(currentSplittedBim, splitInsertCurve, item.Symbol.Symbol,
                     segment.ProfileCurve.FramingBeamsMngr, _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value);
                  segment.ProfileCurve.FramingBeamsMngr.FramingBeams[beamIndex].Tag = "Row" + (rowNumber + 1);
               }
               else
               {
                  // A new piece is created, tagged and bound to its element, then initialized
                  // again so its lock position is known.
                  currentSplittedBim = CreateBeam(splitInsertCurve, item.Symbol.Symbol);

                  splitFramingBeam.Tag = "Row" + (rowNumber + 1);
                  splitFramingBeam.Initalize(currentSplittedBim);

                  FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splitFramingBeam, currentSplittedBim, null, false,
                     out isLockedPosition);
               }


               var slope = BeamCreator.GetSlope(splitInsertCurve.GetVectorOfCurve(), _fv,
                  _frame.IsBottomRotateBySlope(unSplitSegment));

               // Each piece gets its own segment parameters from the unsplit and split lines and
               // its slope; the roof slope is copied over for the attached roof slope parameter.
               var newSplitSegment = FullTopBottomProfileUpdaterBase.GetSplitSegmentParameters(unSplitInsertCurve,
                  splitInsertCurve, splitFramingBeam, unSplitSegment, slope, null);
               newSplitSegment.RoofSlope = segment.RoofSlope;
               
               // The last call, with the piece's segment, decides whether the build-in-place
               // settings are skipped in UpdateParameters.
               FullTopBottomProfileUpdaterBase.InitSplitBeamGetIsLockedPosition(splitFramingBeam, currentSplittedBim, newSplitSegment,
                  true, out isLockedPosition);

               UpdateParameters(newSplitSegment, splitInsertCurve, item, currentSplittedBim, isLockedPosition);
              
               if(_isFinalRoundOfUpdate)
                  PlateUpdateMiscUtils.SetLeftRightParameter(currentSplittedBim, segment, unSplitInsertCurve, splitFramingBeam);
               
               // The document is regenerated so the gap and split parameters are applied after the
               // new curve and parameters take effect.
               DocumentRefreshUtils.RegenerateDocument(_doc);
               FullTopBottomProfileUpdaterBase.ApplyGapInLayerSettings(currentSplittedBim, splitFramingBeam);

               FullTopBottomProfileUpdaterBase.SetSplitParameters(currentSplittedBim, slope, hadStartSplit, hadEndSplit);
              
            }
         }
         catch
         {
         }
      }


     

      /// <summary>
      /// Writes the plate's parameters in a fixed order: plate flag, row, rotation, common
      /// parameters, rotation by definition, angle, roof slope, miter, analytical ends, left/right,
      /// build in place, row again and brace inserts.
      /// </summary>
      private void UpdateParameters(ProfileSegment segment,
         Curve insertCurve,
         CustomJoinItemAnalyzed item,
         FamilyInstance beam,
         bool buildInPlaceParameterAlreadyIsSet)
      {
         // Fixed to false because this is the bottom plate; the top-bottom flag receives its negation.
         var updateBeamConnection = false;

         if (beam != null)
         {
            try
            {
               var frameInfo = _frame.GetDefaultFrameInfo();

               // Receives true, marking the beam as a bottom plate.
               BeamCreator.SetTopBottomPlate(beam, !updateBeamConnection, _frame, segment);
               CustomJoinUpdaterUtils.SetRowParameter(beam, item);
               BeamCreator.SetRotatedParametersSpecialCase180(beam, item);

               BeamCreator.SetCenterAndOtherCommonParameters(beam, _frame.GetCreateBeamData(), null, null);

               BeamRotator.RotateTopBottomPlate(_frameManager, item.Item.JoinItemDefinition, beam,
                  _frame.GetCreateBeamData(),
                  _fv, updateBeamConnection);

               // The angle follows the insert line's slope, whether the bottom plate rotates by
               // slope.
               BeamCreator.SetAngle(beam,
                  BeamCreator.GetSlope(insertCurve.GetVectorOfCurve(), _fv,
                     _frame.IsBottomRotateBySlope(segment)), !updateBeamConnection);

               BeamCreator.SetAttachedRoofSlope(beam, segment, _frame);

               // Mitering depends on the bottom corner ridge setting of the frame's default info.
               BeamCreator.MitterByParameter(beam, item, segment, _frame, frameInfo.RidgeSettings.IsBottomCornerRidges());

               if (GLOBAL_SETTINGS.LENGTHEN_ANALYTICAL_LINES)
               {
                  // The segment's two lengthening values go to the analytical start and end
                  // parameters only when the global setting is on.
                  FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_START,
                     segment.LengthenAnalyticalLines0);
                  FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.ANALYTICAL_END,
                     segment.LengthenAnalyticalLines1);
               }

               if (_isFinalRoundOfUpdate)
                  PlateUpdateMiscUtils.SetLeftRightParameter(beam, segment);

               
               // Skipped for split pieces whose lock position was already set.
               if(!buildInPlaceParameterAlreadyIsSet)
                  item.Item.JoinItemDefinition.BuildInPlaceSettings.SetTo(beam);
               
               CustomJoinUpdaterUtils.SetRowParameter(beam, item);

               // Brace inserts are always cleared on bottom plates.
               FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_LEFT, false);
               FramingParameterUtils.SetParameterValue(beam, GLOBAL_PARAMETERS.BRACE_INSERT_RIGHT, false);
            }
            catch
            {
            }
         }
      }


      /// <summary>
      /// Creates a beam of the given symbol on the line with the frame host's data and level; any
      /// failure returns null.
      /// </summary>
      private FamilyInstance CreateBeam(Curve insertCurve, FamilySymbol symbol)
      {
         try
         {
            var createBeamData = _frameManager.Frame.GetCreateBeamData();
            var hostUniqueId = _frameManager.FrameHost.UniqueId;
            var docFrameHost = _frameManager.FrameHost.Document;
            var symbolToUse = symbol;
            var levelFrameHost = _frameManager.FrameHostLevel;
            var insertCurveToUse = insertCurve;
            var disallowJoinsOption = _frameManager.Frame.CommonWallFrameInfo.ToolsSettings.DissallowJoins.Value;
            
            return BeamCreator.CreateBeam(createBeamData, hostUniqueId, docFrameHost, symbolToUse, levelFrameHost,
                                                insertCurveToUse, disallowJoinsOption, false, "", false);
         }
         catch
         {
         }

         return null;
      }
   }
}
