/*
 * Gathers the vertical lines and beams that free vertical noggings are placed against, and holds
 * per-element data for splitting them. The calculator takes either the frame it was built with or
 * a main frame resolved through TotalFrameUtils. It then reads fetch settings from the constructed
 * frame's vertical free nogging settings and asks TotalFrameUtils for that frame's lines and
 * beams.
 */
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement.FetchSettings;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging {
  public class VerticalFreeNoggingCalculator {

    private readonly FramingHost _frameHost;
    private readonly TotalFrame _frame;
    private TwoArrayNoggingsManager _twoArrayManager;

    public VerticalFreeNoggingCalculator( FramingHost frameHost , TotalFrame frame ) {
      _frameHost = frameHost;
      _frame = frame;
    }

    /// <summary>
    /// Gives an empty list when the main frame lookup returns null, when the settings are not
    /// VerticalFreeNogingInfo, or when any step throws.
    /// </summary>
    public List<LineBeamAndSegmentUID> GetMainFrameLines( bool isByCurrentFrame ) {

      var result = new List<LineBeamAndSegmentUID>();
      try {
        TotalFrame frame;
        if( isByCurrentFrame ) {
          frame = _frame;
        }
        else {
          frame = TotalFrameUtils.GetMainFrameForAlignWithMainFrame( _frameHost , _frame );
        }

        if( frame != null ) {

          // Settings come from the constructor's frame even when lines are fetched from the main
          // frame.
          var addinInfo = _frame.VerticalFreeNoggingManager.Settings.Settings as Classes.DataClasses.DefaultConfig.VerticalFreeNogingInfo;
          if( addinInfo != null ) {
            FetchVerticalLinesAndBeamsSettings fetchVerticalLinesAndBeamsSettings = addinInfo.Settings;
            fetchVerticalLinesAndBeamsSettings.OpeningSettings.DontTakeBuildInPlace = false; //change to false so it will take build in place evene we take vertical freeding 
            result = TotalFrameUtils.GetVerticalLinesAndBeams( frame , _frameHost.Document , null , fetchVerticalLinesAndBeamsSettings , true );
          }
        }
      }
      catch {
      }

      return result;
    }

  }


  public class ElementToSplitInfo : LineBeamAndSegmentUID {

    public ItemInJoinVm CustomItemRepresentingBeam { get; set; }
    public double Gap { get; set; }

    /// <summary>
    /// When not given, the stud type defaults to INVALID and the join item to null.
    /// </summary>
    public ElementToSplitInfo( Autodesk.Revit.DB.Line segmentLine , string segmentUid , Autodesk.Revit.DB.FamilyInstance segmentBeam , double gap , StudType typeOStud = StudType.INVALID , ItemInJoinVm item = null ) : base( segmentLine , segmentUid , segmentBeam , typeOStud ) {
      CustomItemRepresentingBeam = item;
      Gap = gap;
    }
  }
}
