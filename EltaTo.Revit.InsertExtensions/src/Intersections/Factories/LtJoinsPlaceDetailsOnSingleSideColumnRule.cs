using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  /// <summary>
  /// L and T joints of a column or beam host: the side is chosen as at an L butt joint of a column.
  /// </summary>
  public class LtJoinsPlaceDetailsOnSingleSideColumnRule : LButtJoinsPlaceDetailsOnSingleSideColumnRule, IPlaceDetailOnConnectionSideWhenDoublePossition
  {
    public LtJoinsPlaceDetailsOnSingleSideColumnRule( SDRule rule ) : base( rule )
    {
    }
  }
}
