using System.Linq;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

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
}
