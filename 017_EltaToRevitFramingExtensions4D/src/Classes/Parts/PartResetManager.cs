using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts
{
    /// <summary>
    /// The parts made from a framed host, which give way to its frame.
    /// </summary>
    public static class PartResetManager
    {
        /// <summary>
        /// Excludes the parts made from the host (their divided pieces too), so the frame stands
        /// in their place.
        /// </summary>
        public static void HideParts(FramingHost frameHost)
        {
            Document doc = frameHost.Document;
            foreach (Part part in PartUtils.GetAssociatedParts(doc, frameHost.ParentHost.Id, false, true).Select(doc.GetElement).OfType<Part>())
            {
                part.Excluded = true;
            }
        }
    }
}
