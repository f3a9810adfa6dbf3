using System.Linq;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses
{
    /// <summary>
    /// Finds, from a framing member picked in the model, the host it was framed on and the frame
    /// it belongs to. The member carries the host's id in its stud info.
    /// </summary>
    public static class ExtractFrameRelatedDataFromElement
    {
        /// <summary>
        /// The host the member was framed on, or null for an element that is no frame member.
        /// </summary>
        public static FramingHost GetFramedHostObjectFromStud(this Element stud)
        {
            return StudInfo.GetStudInfoFromElement(stud)?.GetFrameHost(stud.Document);
        }

        /// <summary>
        /// The frame of the host that holds the member, or null.
        /// </summary>
        public static TotalFrame GetFrameFromStud(Element stud)
        {
            var host = GetFramedHostObjectFromStud(stud);
            if (host == null)
            {
                return null;
            }

            return host.GetTotalFramesFromElement().FirstOrDefault(x => x.ContainsElement(stud.UniqueId));
        }
    }
}
