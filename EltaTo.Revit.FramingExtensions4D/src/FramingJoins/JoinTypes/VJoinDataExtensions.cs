/*
 * Null-safe miter checks: a null VJoinData returns false from both, so it counts as neither
 * mittered nor non-mittered.
 */
namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

public static class VJoinDataExtensions
{
  public static bool IsVJoinAndNonMittered(this VJoinData vJoinData)
  {
    return vJoinData != null && vJoinData.MiterType == FrameJoinMiterType.NonMiter;
  }

  public static bool IsVJoinAndMittered(this VJoinData vJoinData)
  {
    return vJoinData != null && vJoinData.MiterType == FrameJoinMiterType.Miter;
  }
}
