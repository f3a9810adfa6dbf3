/*
 * Holds the miter type of a V join. The parameterless constructor leaves MiterType at its enum
 * default.
 */
#nullable disable
namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

public class VJoinData
{
  public FrameJoinMiterType MiterType { get; set; }

  public VJoinData()
  {
  }

  public VJoinData(FrameJoinMiterType miterType) => this.MiterType = miterType;
}
