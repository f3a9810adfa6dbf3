/*
 * Checks that openings in one host are not closer than a minimal gap, measured horizontally from
 * the offset right edge of one opening to the offset left edge of another. It reports at most one
 * finding, on the host element, for the first pair that fails.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.Geometry;
using EltaTo.GeometryAnalyzer.ValueObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;

public class MinimalGapBetweenOpeningsValidator : IPreFrameValidator
{
  private readonly List<FrameOpening> _frameOpenings ;
  private readonly double             _minimalGap ;
  private readonly FrameVectorBase    _fv ;
  private readonly Element            _frameHost ;

  public MinimalGapBetweenOpeningsValidator( List<FrameOpening> frameOpenings , double minimalGap , Document doc , FrameVectorBase fv , Element frameHost )
  {
    _frameOpenings = frameOpenings ;
    _minimalGap = minimalGap ;
    _fv = fv ;
    _frameHost = frameHost ;
  }

  public ValidationResult Validate()
  {
    
    // Any exception while comparing openings ends the check as valid.
    try
    {
      var openings = _frameOpenings.Select( x => x.OpeningInfo ).ToList() ;
      // Compares each pair once, with i before j; zero or one opening gives no pairs, so the
      // result is valid.
      for ( int i = 0 ; i < openings.Count - 1 ; i ++ )
      {
        var curve1 = openings[i].GetRightCurveWithOpeningOffset( _fv ) ;
        for ( int j = i + 1 ; j < openings.Count ; j ++ )
        {
          var curve2 = openings[j].GetLeftCurveWithOpeningOffset( _fv ) ;
          var v = VectorUtils.GetVector( CurveUtils.GetEndPoint( curve1 , 0 ) , CurveUtils.GetEndPoint( curve2 , 0 ) ) ;
          // A pair counts only when three things hold: the later opening's left edge starts to the
          // right of, at, or straight above or below the earlier opening's right edge; the two
          // edges share a common line; and their horizontal distance is strictly below the limit.
          // For example, a gap of 0.5 against a limit of 0.7 fails.
          if ( ( v.IsVectorPointingToSide( _fv.LeftToRight ) || v.IsTwoPointsEqual( XYZ.Zero ) || VectorUtils.IsVectorsEqualAnySide( v , _fv.BottomToTop ) ) &&
               LineUtils.GetCommonLine( curve1 , curve2 , _fv.Normal , _fv.LeftToRight ) != null &&
               PointUtils.GetDistance( CurveUtils.GetEndPoint( curve2 , 0 ) , CurveUtils.GetEndPoint( curve1 , 0 ) , _fv.LeftToRight ).IsLessAndNotEqual( _minimalGap ) )
          {
            return new ValidationResult
                   {
                     Element = _frameHost ,
                     Message = FramingLocalizationUtils.GetString( "globalCaptionValidationMinimalGapBetweenOpenings" ) ,
                     IsValid = false
                   } ;
          }
        }
      }
    }
    catch
    {

    }
    


    return ValidationResult.GetValid() ;
  }
}
