using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules;

namespace EltaTo.Revit.InsertExtensions.Intersections.Factories
{
  /// <summary>
  /// L and T joints of a host that is no column: the side is chosen as at an L butt joint.
  /// </summary>
  public class LtJoinsLeftRightPlaceDetailsOnSingleSideRule : LButtJoinsPlaceDetailsOnSingleSideRule, IPlaceDetailOnConnectionSideWhenDoublePossition
  {
    public LtJoinsLeftRightPlaceDetailsOnSingleSideRule( SDRule rule ) : base( rule )
    {
    }
  }
}
