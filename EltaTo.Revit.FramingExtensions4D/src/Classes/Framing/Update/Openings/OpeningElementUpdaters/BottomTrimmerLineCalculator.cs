/*
 * Holds the document, frame, opening and an optional profile intersection provider that a bottom
 * trimmer line calculation works from. Instances come only from the static factory, because the
 * constructor is private.
 */
using Autodesk.Revit.DB;
using EltaTo.Geometry;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Intersect;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.Openings.OpeningElementUpdaters
{
    public class BottomTrimmerLineCalculator
    {

        readonly TotalFrame _frame;
        readonly IProfileIntersectionProvider _intersectManager;
        readonly Document _doc;
        readonly FrameOpening _fOpening;

        /// <summary>
        /// Builds a calculator with a null intersection provider, so it works without the profile
        /// intersection service.
        /// </summary>
        public static BottomTrimmerLineCalculator GetVirtualCalculator(Document doc, TotalFrame frame, FrameOpening fOpening)
        {
            return new BottomTrimmerLineCalculator(doc, frame, fOpening, null);
        }

        /// <summary>
        /// Stores the four inputs in read-only fields, so they stay fixed for the calculator's
        /// lifetime.
        /// </summary>
        private BottomTrimmerLineCalculator(Document doc, TotalFrame frame, FrameOpening fOpening, IProfileIntersectionProvider intersectManager)
        {
            _doc = doc;
            _frame = frame;
            _fOpening = fOpening;
            _intersectManager = intersectManager;
        }
    }
}
