using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs;

namespace EltaTo.Revit.InsertExtensions.Insertion
{
    public static class DebugingHelper
    {
        /// <summary>
        /// The document the smart details work on (set with the framing settings' static
        /// document), where details on linked elements are created.
        /// </summary>
        public static Document CurrentDocument => DetailSettings.doc;
    }
}
