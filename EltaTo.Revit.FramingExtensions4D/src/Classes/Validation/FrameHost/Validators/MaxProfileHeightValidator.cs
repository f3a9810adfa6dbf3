/*
 * Flags a host whose base profile is taller than the configured maximum, with height measured
 * along the host's bottom-to-top direction.
 */
using System.Linq;
using EltaTo.Geometry;
using EltaTo.Geometry.Comparers;
using EltaTo.GeometryAnalyzer.Analyzers;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;

public class MaxProfileHeightValidator : IPreFrameValidator
{
  private readonly FramingHost _host ;
  private readonly double      _maxWallHeight ;

  public MaxProfileHeightValidator( FramingHost host , double maxWallHeight )
  {
    _maxWallHeight = maxWallHeight ;
    _host = host ;
  }

  public ValidationResult Validate()
  {
    var profile = BaseProfileManager.CalculateProfile( _host.ParentHost ) ;
    if ( profile != null )
    {
      // End points are sorted along BottomToTop, so the first and last are the lowest and highest;
      // for example, points at 0 and 15 against a limit of 14 give a height of 15, which fails.
      var points = CurveUtils.GetEndPoints( CurveArrayUtils.ToList( profile ) , true ).ToList() ;
      points.Sort( new XYZ_ByDirectionComparer( _host.Fv.BottomToTop ) ) ;
      // Only a height strictly above the limit fails; a profile exactly at the limit is valid, and
      // so is a host with no profile.
      if ( PointUtils.GetDistance( points.FirstOrDefault() , points.LastOrDefault() , _host.Fv.BottomToTop ).IsMoreAndNotEqual( _maxWallHeight ) )
      {
        return new ValidationResult
               {
                 Element = _host.ParentHost ,
                 IsValid = false ,
                 Message = FramingLocalizationUtils.GetString( "globalCaptionValidationMaxProfileHeight" )
               } ;
      }
    }

    return ValidationResult.GetValid() ;
  }
}
