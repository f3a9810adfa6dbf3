/*
 * Holds a Revit Dimension and an IndependentTag together as one settable pair.
 */
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Measure.ElementMeasurers
{
  public class DimensionAndTag
  {
    public Dimension Dimension { get; set; }
    public IndependentTag Tag { get; set; }

    /// <summary>
    /// Stores both given references as they are, with no null checks.
    /// </summary>
    public DimensionAndTag(Dimension dimension, IndependentTag tag)
    {
      this.Dimension=dimension;
      this.Tag=tag;
    }
  }
}
