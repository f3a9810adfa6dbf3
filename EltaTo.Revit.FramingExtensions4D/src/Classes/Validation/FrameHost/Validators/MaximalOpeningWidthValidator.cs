/*
 * Flags an opening whose width exceeds the configured maximum, reporting the opening element
 * fetched from the document.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators
{
  public class MaximalOpeningWidthValidator : IPreFrameValidator
  {
    private readonly FrameOpening _fOpening ;
    private readonly double       _maximalOpeningWidth ;
    private readonly Document     _doc ;

    public MaximalOpeningWidthValidator( FrameOpening fOpening , double maximalOpeningWidth , Document doc )
    {
      _fOpening = fOpening ;
      _maximalOpeningWidth = maximalOpeningWidth ;
      _doc = doc ;
    }

    public ValidationResult Validate()
    {
      // Only a strictly greater width fails: with a limit of 2, a width of 2 passes and a width of
      // 2.5 fails.
      if ( _fOpening.OpeningInfo.Width.IsMoreAndNotEqual( _maximalOpeningWidth ) )
      {
        return new ValidationResult
               {
                 Element = _fOpening.OpeningInfo.GetOpening( _doc ) ,
                 Message = FramingLocalizationUtils.GetString( "globalCaptionValidationMaximalOpeningWidth" ) ,
                 IsValid = false
               } ;
      }

      return ValidationResult.GetValid() ;
    }
  }
}
