/*
 * Every call builds a new SlopedNonSlopedMixedMiter from the frame, document and plate type, so
 * callers always get that combined miter.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter
{
    public static class PlateMiterFactory
    {
        public static IPlatesMiter Create(TotalFrame frame, Autodesk.Revit.DB.Document doc, StudType plateType)
        {
            return new SlopedNonSlopedMixedMiter(frame, doc, plateType);
        }
    }
}
