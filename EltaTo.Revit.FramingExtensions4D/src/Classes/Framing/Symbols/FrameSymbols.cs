/*
 * Resolves the default vertical stud family type for a wall framing manager and pairs a family
 * type with its B and H values, read once at construction. FrameSymbols gets the document, the
 * default frame info and the current layer width from the manager, then wraps the chosen symbol in
 * FamilySymbolAndDimensionData.
 */
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Symbols
{
    public class FrameSymbols
    {
        public FamilySymbolAndDimensionData VerticalStudSymbol { get; private set; }

        /// <summary>
        /// If reading the manager or resolving the default symbol throws, the exception is
        /// swallowed and VerticalStudSymbol stays null.
        /// </summary>
        public FrameSymbols(WallFramingManager frameManager)
        {
            try
            {
                var doc = frameManager.FrameHost.Document;
                DefaultFrameInfo defaultFrameInfo = frameManager.Frame.GetDefaultFrameInfo();
                VerticalStudSymbol =
                    new FamilySymbolAndDimensionData(defaultFrameInfo.DefaultVerticalStudsInfo.GetDefaultSymbol(
                        doc, frameManager.CurrentLayerWidth));
            }
            catch { }
        }
    }

    public class FamilySymbolAndDimensionData
    {
        public FamilySymbol Symbol { get; private set; }
        public Double B { get; set; }
        public Double H { get; set; }

        /// <summary>
        /// A null symbol is stored as it is, and B and H stay at 0.
        /// </summary>
        public FamilySymbolAndDimensionData(FamilySymbol symbol)
        {
            Symbol = symbol;
            if (symbol != null)
            {
                B = FramingBeamUtils.GetB(symbol);
                H = FramingBeamUtils.GetH(symbol);
            }
        }
    }
}
