using EltaTo.Revit.UnitUtilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
  public static class TypeNameGeneratorFactory
  {
    public static ITypeNameGenerator Create()
    {
      // The wood tool and IMPERIAL display units get the imperial generator; any other
      // unit system gets the metric one.
      if (GLOBAL_STATE.IsWoodTool() || GLOBAL_PARAMETERS.DUT == DisplayUnit.IMPERIAL)
      {
        return new MetalImperialTypeNameGenerator();
      }

      return new MetalMetricTypeNameGenerator();
    }
  }
}
