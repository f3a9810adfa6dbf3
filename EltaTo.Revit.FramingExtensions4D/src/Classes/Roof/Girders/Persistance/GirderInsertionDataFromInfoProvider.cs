/*
 * Rebuilds live GirderInsertionData from a persisted GirderInsertionInfo by resolving each stored
 * UniqueId in the document held by DocumentContainer and copying the position mode, distances and
 * curve. Only these stored fields are filled; SideBeams, Datum, RidgeBoundary and Config keep
 * their defaults.
 */
using Autodesk.Revit.DB;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance
{
    public class GirderInsertionDataFromInfoProvider : IValueProvider<GirderInsertionInfo, GirderInsertionData>
    {
        DocumentContainer _docH;
        public GirderInsertionDataFromInfoProvider(DocumentContainer docH)
        {
            _docH = docH;
        }

        public GirderInsertionData? Provide(GirderInsertionInfo insertionInfo)
        {
            // Symbol and level use as casts, so an element of another type becomes null instead of
            // throwing; LC must be present, and its Curve must be a Revit Curve for the explicit
            // cast.
            return new GirderInsertionData()
            {               
                Roof = CollectorUtils.GetElement(_docH.Doc, insertionInfo.RoofGuid),
                GirderSymbol = CollectorUtils.GetElement(_docH.Doc, insertionInfo.GirderSymbolGuid) as ElementType,
                Position = insertionInfo.Position,
                LC = (Curve)insertionInfo.LC.Curve,
                ReferenceElement = CollectorUtils.GetElement(_docH.Doc, insertionInfo.ReferenceElementGuid),
                ReferenceLevel = CollectorUtils.GetElement(_docH.Doc, insertionInfo.ReferenceLevelGuid) as Level,
                VerticalDistanceFromTopRidge = insertionInfo.VerticalDistanceFromTopRidge,
                HorizontalDistanceFromTopRidge = insertionInfo.HorizontalDistanceFromTopRidge,
                VerticalDistanceFromLevel = insertionInfo.VerticalDistanceFromLevel,
                HorizontalDistanceFromElement = insertionInfo.HorizontalDistanceFromElement,              
            };
        }

    }
}
