/*
 * Holds the wall-level checks the pre-framing validation applies: a height limit, two on/off
 * checks that start enabled, and a host filter that starts empty.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance ;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost
{
  public class FrameHostValidationSettings
  {
    public double MaximalWallHeight { get ; set ; }

    public bool HostMustBeRectangleProfile { get ; set ; } = true ;

    public bool HostMustHaveMaterialAssignedForAllLayers { get ; set ; } = true ;

    public FilteringRules Filter { get ; set ; } = new FilteringRules() ;
  }
}
