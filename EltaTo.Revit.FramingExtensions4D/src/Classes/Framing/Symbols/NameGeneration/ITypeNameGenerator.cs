using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols.NameGeneration
{
  /// <summary>
  /// Makes the name of a member type sized to a layer from the type it is made from; finalTypeD
  /// is the depth the new type takes.
  /// </summary>
  public interface ITypeNameGenerator
  {
    string Generate(FamilySymbol source, double currentLayerWidth, out double finalTypeD);
  }
}
