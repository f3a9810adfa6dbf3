/*
 * Holds the numeric limits for the opening checks; each opening validator reads one of these
 * values, and every value starts at zero unless set.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public class FrameOpeningValidationSettings
  {
    public double MaximalOpeningWidth { get ; set ; }

    public double MaximalOpeningHeight { get ; set ; }

    public double MinimalOpeningHeaderHeight { get ; set ; }

    public double MinimalGapBetweenOpenings { get ; set ; }

    public double MinimalOpeningGapAtInnerCorner { get ; set ; }
  }
}
