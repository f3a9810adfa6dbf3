/*
 * Runs the pre-framing validation over the document's frame hosts and shows what it finds.
 * Validate first shows a settings dialog bound to ValidationResultsVm. Only when that dialog is
 * confirmed does it save the settings, collect and filter the hosts, wrap each one as a
 * FramingHost, and run the inner-corner reset once over the whole list. Each host then gets
 * opening, wall and layer validators built from the shared PreFrameValidationSettings. Their
 * results, the summary counts and an area report are gathered into one ValidationResultsModel. The
 * progress bar runs throughout and can stop the run; otherwise the model is trimmed and handed to
 * ValidationView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EltaTo.Common.UI;
using EltaTo.CommonControls.Filtering.Implementations;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.ProgressBar;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;
using EltaTo.Revit.FramingExtensions4D.Classes.Profile;
using EltaTo.Revit.FramingExtensions4D.Classes.Selection;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public class PreFrameHostValidator
  {
    /// <summary>
    /// Passed to the dialog's view model, persisted after the dialog is confirmed, and read by each
    /// validator factory below.
    /// </summary>
    private PreFrameValidationSettings _settings { get; set; }

    public PreFrameHostValidator( PreFrameValidationSettings settings )
    {
      _settings = settings;
    }

    /// <summary>
    /// Returns Result.Cancelled on every path: when the dialog is dismissed, when the user stops
    /// the progress bar, when an exception escapes, and after the results window is shown.
    /// </summary>
    public Result Validate( Document doc , string title )
    {
      try
      {
        var vm = new ValidationResultsVm( _settings , doc );
        var ui = new ValidatorSettings
                 {
                   DataContext = vm ,
                   Title = title ,
                   WindowStartupLocation = WindowStartupLocation.CenterScreen
                 } ;
        RevitOwnerWindowHandler.SetOwner( ui ) ;
        // ShowDialog returns a nullable bool, so only an explicit confirmation runs the
        // validation; closing the window goes straight to the final return.
        if ( ui.ShowDialog() == true )
        {
          EltaTo.ProgressBar.Progress.Show( title , false , false ) ;
          EltaTo.ProgressBar.Progress.SetStatus( FramingLocalizationUtils.GetString( "globalCaptionCollectingFrameHosts" ) ) ;
          // Called before Persist and before GetFrameHosts builds the host filter from
          // vm.AvailableParameterFilters.
          vm.UpdateParameters();

          _settings.Persist() ;

          var model = new ValidationResultsModel() ;

          var allFrameHosts = GetFrameHosts( vm , doc ) ;

          EltaTo.ProgressBar.Progress.ProgressInit( allFrameHosts.Count ) ;

          // Starts at 1 and is post-incremented inside the status text, so three hosts show 1, 2
          // and 3 of 3.
          var counter = 1 ;
          var allFramingHosts = allFrameHosts.Select( e => new FramingHost( e ) ).ToList() ;

          // Runs once over the whole list before the loop, not once per host.
          PreValidationActions( allFramingHosts ) ;

          foreach ( var frameHost in allFramingHosts )
          {
            EltaTo.ProgressBar.Progress.SetStatus( string.Format( FramingLocalizationUtils.GetString( "globalCaptionValidatingFrameHostsOneOf" ) , counter ++ , allFramingHosts.Count ) ) ;
            EltaTo.ProgressBar.Progress.ProgressNext() ;

            // Incremented before the try, so a host whose checks throw is still counted even
            // though it may add to neither WarningCount nor OkCount.
            model.Summary.TotalCount ++ ;

            try
            {
              // Opening results come before wall results; one failing check is enough to count the
              // whole host as a warning.
              var hostValidationResults = ValidateOpenings( frameHost ).Concat( ValidateHost( frameHost ) ) ;
              model.ValidationResults.AddRange( hostValidationResults ) ;
              if ( hostValidationResults.Any( v => v.IsValid == false ) )
              {
                model.Summary.WarningCount ++ ;
              }
              else
              {
                model.Summary.OkCount ++ ;
              }

              // Layer results go to their own list and do not change the warning or OK counts.
              model.CompoundStructureValidationResults.AddRange( ValidateCompoundStructure( frameHost ) ) ;

              // Cancellation is checked once per host, after its checks, so the host that was
              // running when the user stopped still completes; returning here skips the results
              // view.
              if ( EltaTo.ProgressBar.Progress.IsShown && EltaTo.ProgressBar.Progress.WasTerminatedByUser )
              {
                return Result.Cancelled ;
              }


              model.AreaReportItems.Add( new FrameHostAreaInLayerCalculator().Get( frameHost ) ) ;
            }
            catch ( Exception )
            {
              // Any exception skips the rest of this host, including its area report, and moves on
              // to the next one; results already added for it stay in the model.
              continue ;
            }
          }

          if ( EltaTo.ProgressBar.Progress.IsShown )
          {
            EltaTo.ProgressBar.Progress.Hide( true ) ;
          }

          model.LeaveOnlyInvalidResults() ;

          new ValidationView().Show( _settings , model , doc , title ) ;
        }
      }
      catch
      {
        return Result.Cancelled ;
      }

      return Result.Cancelled ;
    }

    /// <summary>
    /// Returns every frame host of the document, narrowed only when the host settings hold filter
    /// rules and a filter could be built from them; any exception while building or applying the
    /// filter returns the unfiltered list.
    /// </summary>
    private List<Element> GetFrameHosts( ValidationResultsVm vm , Document doc )
    {
      var allFrameHosts = AllProjectFrames.GetAllProjectFrameHostEvenNotFramedSingularCategory( doc ).ToList() ;
      try
      {
        if ( _settings.HostSettings.Filter.HasFilters() )
        {
          var totalFilter = FilteringRulesConverterToFilter<Element , Parameter>.ConstructFilter( _settings.HostSettings.Filter , vm.AvailableParameterFilters ) ;
          if ( totalFilter != null )
          {
            return allFrameHosts.Where( host => totalFilter.Belongs( host ) ).ToList() ;
          }
        }
      }
      catch
      {
      }

      return allFrameHosts ;
    }

    private void PreValidationActions( List<FramingHost> allFrameHosts )
    {
      EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators.MinimalOpeningGapAtInnerCornerValidator.ResetCreateParts( allFrameHosts ) ;
    }

    /// <summary>
    /// Runs the wall checks enabled in HostSettings lazily, so nothing is validated until the
    /// caller enumerates the sequence.
    /// </summary>
    private IEnumerable<ValidationResult> ValidateHost( FramingHost frameHost )
    {
      return GetFrameHostValidators( frameHost , _settings.HostSettings ).Select( v => v.Validate() ) ;
    }

    private IEnumerable<CompoundStructureLayerValidationResult> ValidateCompoundStructure( FramingHost frameHost )
    {
      return GetCompoundStructureValidators( frameHost , _settings.HostSettings ).Select( v => v.Validate() ) ;
    }

    /// <summary>
    /// Builds a TotalFrame and a WallFramingManager for the host's core layer to get its openings
    /// and profile, then returns the opening checks; the validators are created at once, but each
    /// Validate runs only when the result is enumerated.
    /// </summary>
    public IEnumerable<ValidationResult> ValidateOpenings( FramingHost frameHost )
    {
      var core = HostObjectProfileUtilities.GetCoreLayer( frameHost.ParentHost ) ;

      var totalFrame = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrame() ;
      totalFrame.CommonWallFrameInfo = new EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.CommonFrameInfo() ;
      totalFrame.CommonWallFrameInfo.WallUID = frameHost.UniqueId ;
      EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.TotalFrameUtils.RefreshInfo( totalFrame , frameHost , null ) ;

      totalFrame.LayerInfo = new EltaTo.Revit.FramingExtensions4D.Frame.Layers.HostObjectLayerForConfig( frameHost.Document , core ) ;

      var wallFramingManager = new WallFramingManager( frameHost , core , null , totalFrame ) ;
      var frameDatumPlane = FrameDatumPlane.GetLocationCurveDatumnPlane( frameHost ) ;

      // Header-height checks intersect lines with the host profile in the location-curve datum
      // plane, while inner-corner checks use the intersector from the inner compound-structure
      // parts.
      var intersectHelper = new ProfileCurveModelIntersectManager( wallFramingManager.FrameHostProfileCurveModel , frameDatumPlane , false ) ;
      return GetOpeningValidators( frameHost ,
                                   wallFramingManager.FrameHostOpenings ,
                                   _settings.OpeningSettings ,
                                   l => intersectHelper.Intersect( l ) ,
                                   new GetInnerCompoundStructureParts( wallFramingManager ).GetIntersector() ).Select( v => v.Validate() ) ;
    }


    /// <summary>
    /// Creates four validators per opening plus one gap validator for the whole list, so three
    /// openings give 13 validators, and a host with no openings still gets the gap validator.
    /// </summary>
    private IEnumerable<IPreFrameValidator> GetOpeningValidators( FramingHost frameHost ,
                                                                  List<EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.FrameOpening> frameHostOpenings ,
                                                                  FrameOpeningValidationSettings settings ,
                                                                  Func<Line , List<XYZ>> intersectionProvider ,
                                                                  Func<Line , List<XYZ>> innerCornerIntersectionProvider )
    {
      List<IPreFrameValidator> validators = new List<IPreFrameValidator>() ;
      foreach ( var frameOpening in frameHostOpenings )
      {
        validators.Add( new MaximalOpeningWidthValidator( frameOpening , settings.MaximalOpeningWidth , frameHost.Document ) ) ;
        validators.Add( new MaximalOpeningHeightValidator( frameOpening , settings.MaximalOpeningHeight , frameHost.Document ) ) ;
        validators.Add( new MinimalHeaderHeightValidator( frameOpening , settings.MinimalOpeningHeaderHeight , frameHost.Document , frameHost.Fv , intersectionProvider ) ) ;
        validators.Add( new MinimalOpeningGapAtInnerCornerValidator( frameOpening , settings.MinimalOpeningGapAtInnerCorner , frameHost.Document , frameHost.Fv , innerCornerIntersectionProvider ) ) ;
      }

      validators.Add( new MinimalGapBetweenOpeningsValidator( frameHostOpenings , settings.MinimalGapBetweenOpenings , frameHost.Document , frameHost.Fv , frameHost.ParentHost ) ) ;


      return validators ;
    }

    /// <summary>
    /// The rectangle-profile check is optional, but the height check is always added, so each host
    /// yields one or two wall results.
    /// </summary>
    private IEnumerable<IPreFrameValidator> GetFrameHostValidators( FramingHost frameHost , FrameHostValidationSettings settings )
    {
      List<IPreFrameValidator> validators = new List<IPreFrameValidator>() ;
      if ( settings.HostMustBeRectangleProfile )
      {
        validators.Add( new SimpleRectangleProfileValidator( frameHost ) ) ;
      }

      validators.Add( new MaxProfileHeightValidator( frameHost , settings.MaximalWallHeight ) ) ;

      return validators ;
    }

    /// <summary>
    /// Returns an empty list when the material check is disabled, which leaves the host with no
    /// layer results.
    /// </summary>
    private IEnumerable<IPreFrameCompoundStructureValidator> GetCompoundStructureValidators( FramingHost frameHost , FrameHostValidationSettings settings )
    {
      List<IPreFrameCompoundStructureValidator> validators = new List<IPreFrameCompoundStructureValidator>() ;
      if ( settings.HostMustHaveMaterialAssignedForAllLayers )
      {
        validators.Add( new AllLayersHasMaterialAssignedValidator( frameHost ) ) ;
      }

      return validators ;
    }
  }
}
