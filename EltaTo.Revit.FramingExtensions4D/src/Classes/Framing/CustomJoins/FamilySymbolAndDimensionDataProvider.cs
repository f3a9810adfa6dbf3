/*
 * Chooses the family symbol for one custom join item and wraps it in FamilySymbolAndDimensionData.
 * An item turned 90 degrees with automatic depth by joining is sized from the connecting layer
 * width. Every other item, and any item whose connecting width is zero, is sized from the core
 * layer width.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Utilities;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins
{
   
    public class FamilySymbolAndDimensionDataProvider: IFamilySymbolAndDimensionDataProvider
    {

        public  FamilySymbolAndDimensionData GetCustomItemSymbol(Joins.CustomFramingJoins.Model.CustomJoinItemWithType groupItem, Document doc,double coreLayerWidth,double connectingLayerWidth)
        {
            
            var result = default(FamilySymbolAndDimensionData);
            // Comparing the connecting width with zero uses IsDoublesEqual rather than ==, so a
            // width that is zero only within tolerance still falls back to the core layer width.
            if (groupItem.JoinItemDefinition.Rotate90 && groupItem.JoinItemDefinition.RotatedPosition == EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.JoinItemRotatedPositionType.AutomaticDepthByJoining && !connectingLayerWidth.IsDoublesEqual(0))
            {
                var isDepthDefinedByExternalSources = groupItem.TypeDefinition.IsDepthDefinedByExternalSources;
                // The type definition is shared state, so the flag is forced on only around the
                // GetSymbol call and then set back to its earlier value.
                groupItem.TypeDefinition.IsDepthDefinedByExternalSources = true;

                result = new FamilySymbolAndDimensionData(groupItem.TypeDefinition.GetSymbol(doc,connectingLayerWidth));

                groupItem.TypeDefinition.IsDepthDefinedByExternalSources = isDepthDefinedByExternalSources;
            }
            else
            {

                result = new FamilySymbolAndDimensionData(groupItem.TypeDefinition.GetSymbol(doc,coreLayerWidth));
            }

           

            return result;

        }
    }
}
