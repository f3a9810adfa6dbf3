using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Sort;
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.Validators;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

public static class PartResetManager
{
    /// <summary>
    /// Hides the parts of the host's layers whose type link asks to hide them.
    /// </summary>
    public static void HideParts(FramingHost frameHost)
    {
        foreach (var layer in frameHost.GetAllPartsWithLinkInfo().Where(x => x.LayerWithLinkInfo.LayerWithLinkInfo.HidePartsOfThisLayer == true))
        {
            layer.Parts.ForEach(part => PartUtilities.HidePart(part, true));
        }
    }

    /// <summary>
    /// The parts of the hosts made anew, one a layer, their divisions and merges gone; Cancelled
    /// without a host.
    /// </summary>
    public static Result ResetParts(List<FramingHost> frameHosts)
    {
        if (!frameHosts.Any())
        {
            return Result.Cancelled;
        }

        MinimalOpeningGapAtInnerCornerValidator.ResetCreateParts(frameHosts);
        return Result.Succeeded;
    }

    /// <summary>
    /// The hosts of the tool's category, framed or not, that have parts.
    /// </summary>
    public static List<FramingHost> GetHostsWithParts(Document doc)
    {
        return new NumberingSetupFramesCache(doc).AllFrameHostsInProjectEvenNotFramed
            .Where(x => x.GetAllParts().Any())
            .Select(x => new FramingHost(x))
            .ToList();
    }

    /// <summary>
    /// Takes the parts of each layer whose type link does not frame its parts back to the one part
    /// the layer was made as. The layers whose parts are framed keep their divisions, and the frames
    /// on them.
    /// </summary>
    public static Result ResetPartsNotToBeFramed(List<FramingHost> frameHosts)
    {
        foreach (var frameHost in frameHosts)
        {
            var layerParts = frameHost.GetAllPartsWithLinkInfo()
                .Where(x => !x.LayerWithLinkInfo.LayerWithLinkInfo.FramePart)
                .SelectMany(x => x.Parts)
                .Select(x => x.GetPartsMostParentPart())
                .GroupBy(x => x.Id)
                .Select(x => x.First())
                .ToList();
            layerParts.ForEach(x => x.ResetPartsToOriginal());
        }

        return Result.Succeeded;
    }
}
