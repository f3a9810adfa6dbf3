/*
 * Inverse of GirderInsertionDataFromInfoProvider: flattens GirderInsertionData into storable
 * GirderInsertionInfo, replacing element references with their UniqueIds and wrapping the curve
 * from SerializableCurveFactory in a SerializableCurveGeneral.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance
{
    public class GirderInsertionInfoFromDataProvider : IValueProvider<GirderInsertionData, GirderInsertionInfo>
    {
        public GirderInsertionInfo? Provide(GirderInsertionData insertionData)
        {
            // Roof, ReferenceElement and ReferenceLevel may be null and then store null ids, but
            // GirderSymbol is dereferenced directly and must be set; derived fields such as
            // SideBeams and Datum are not stored.
            return new GirderInsertionInfo()
            {
                RoofGuid = insertionData.Roof?.UniqueId,
                GirderSymbolGuid = insertionData.GirderSymbol.UniqueId,
                Position = insertionData.Position,               
                LC = new SerializableCurveGeneral()
                {
                    SerializableCurve = SerializableCurveFactory.Create(insertionData.LC)
                },
                ReferenceElementGuid = insertionData.ReferenceElement?.UniqueId,
                ReferenceLevelGuid = insertionData.ReferenceLevel?.UniqueId,
                VerticalDistanceFromTopRidge = insertionData.VerticalDistanceFromTopRidge,
                HorizontalDistanceFromTopRidge = insertionData.HorizontalDistanceFromTopRidge,
                VerticalDistanceFromLevel = insertionData.VerticalDistanceFromLevel,
                HorizontalDistanceFromElement = insertionData.HorizontalDistanceFromElement,               
            };
        }

      
    }
}
