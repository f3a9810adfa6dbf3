using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
    /// <summary>
    /// Picks the family type of one item of a custom join for the widths of the layers it joins.
    /// </summary>
    public interface IFamilySymbolAndDimensionDataProvider
    {
        FamilySymbolAndDimensionData GetCustomItemSymbol(CustomJoinItemWithType groupItem, Document doc, double coreLayerWidth, double connectingLayerWidth);
    }
}
