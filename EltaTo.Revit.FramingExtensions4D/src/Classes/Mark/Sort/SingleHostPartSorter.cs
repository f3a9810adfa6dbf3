/*
 * Sorts and numbers the parts of a frame's parent host only when the frame's tool settings enable
 * numbering parts with the frame command; otherwise it does nothing, and it returns Succeeded
 * either way.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using static EltaTo.ElementUtils.DocumentRefreshUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort
{
    public class SingleHostPartSorter
    {
        public static Result ProcessSingleHostPartsByNumberingSetup(WallFramingManager frameManager)
        {
            if (frameManager.Frame.CommonWallFrameInfo.ToolsSettings.SortNumberPartsWithFrameCommand)
            {
                // Regenerates the document before reading the parent host's parts and passing them
                // to PartsSorter as elements.
                frameManager.FrameHost.Document.RegenerateDocument();
                var parts = frameManager.FrameHost.ParentHost.GetAllParts();
                new PartsSorter(frameManager.FrameHost.Document).Process(parts.Cast<Element>().ToList());
            }

            return Result.Succeeded;
        }
    }
}
