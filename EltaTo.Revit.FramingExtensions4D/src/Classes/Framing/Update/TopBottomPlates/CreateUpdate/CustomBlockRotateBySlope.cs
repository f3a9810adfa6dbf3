using System;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.CreateUpdate
{
    /// <summary>
    /// The members of a plate block that is not turned by the slope of its segment stand upright:
    /// their depth lies along the block's Z axis, not across the sloped segment.
    /// </summary>
    public static class CustomBlockRotateBySlope
    {
        /// <summary>
        /// The room a member takes along the block's Y axis (square to the segment) when its depth
        /// (H, or B when turned by 90 degrees) stands along Z: the depth times the cosine between
        /// the axes; the depth itself where they stand square.
        /// </summary>
        public static Func<CustomJoinItemWithType, FamilySymbolAndDimensionData, double> YPlaceByZ(XYZ yAxis, XYZ zAxis)
        {
            double cosine = Math.Abs(yAxis.Normalize().DotProduct(zAxis.Normalize()));
            return (item, symbol) =>
            {
                double depth = item.JoinItemDefinition.Rotate90 ? symbol.B : symbol.H;
                return cosine < 1e-9 ? depth : depth * cosine;
            };
        }
    }
}
