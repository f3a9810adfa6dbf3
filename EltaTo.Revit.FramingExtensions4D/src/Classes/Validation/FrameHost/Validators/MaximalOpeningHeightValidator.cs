/*
 * Flags an opening whose height exceeds the configured maximum, reporting the opening element
 * fetched from the document.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
  public class MaximalOpeningHeightValidator : IPreFrameValidator
  {
    private readonly FrameOpening _fOpening ;
    private readonly double       _maximalOpeningHeight ;
    private readonly Document     _doc ;

    public MaximalOpeningHeightValidator( FrameOpening fOpening , double maximalOpeningHeight , Document doc )
    {
      _fOpening = fOpening ;
      _maximalOpeningHeight = maximalOpeningHeight ;
      _doc = doc ;
    }

    public ValidationResult Validate()
    {
      // Only a strictly greater height fails: with a limit of 3, a height of 3 passes and a height
      // of 3.2 fails.
      if ( _fOpening.OpeningInfo.Height.IsMoreAndNotEqual( _maximalOpeningHeight ) )
      {
        return new ValidationResult
               {
                 Element = _fOpening.OpeningInfo.GetOpening( _doc ) ,
                 Message = FramingLocalizationUtils.GetString( "globalCaptionValidationMaximalOpeningHeight" ) ,
                 IsValid = false
               } ;
      }

      return ValidationResult.GetValid() ;
    }
  }
}
