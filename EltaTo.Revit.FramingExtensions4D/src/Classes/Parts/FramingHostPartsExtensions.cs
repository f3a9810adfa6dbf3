/*
 * Pairs each compound layer of a framing host's parent element with the parts lying in it and with
 * the layer link settings found in the host type's configuration. Layers the configuration does
 * not cover are dropped. Each result carries the raw layer, its parts and the settings found for
 * it.
 */
using System.Collections.Generic;
using System.Linq;
using EltaTo.CompoundStructureExtensions.Utilities;
using EltaTo.ElementUtils;
using EltaTo.ElementUtils.PartUtilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;
using Tallenex.Revit.Framing4D.UI.ViewModels.FrameHostTypes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

public static class FramingHostPartsExtensions
{
    /// <summary>
    /// Each layer of the host that its type links for framing, with the parts lying in it,
    /// listed from bottom to top.
    /// </summary>
    public static List<LayerWithLayerLinkInfoAndParts> GetAllPartsWithLinkInfo(this FramingHost frameHost)
    {
        var hostType = HostObjectUtilities.GetHostObjectType(frameHost.ParentHost);
        // When no stored lightweight link info exists for the type, a fresh
        // HostObjectAttrbutesAndLayerInfo is built from the type, so linkInfo is never null below.
        var linkInfo = HostObjectAttrbutesAndLayerInfo.GetHostObjectLinkInfoUpdatedLightweightVersion(hostType)
                       ?? new HostObjectAttrbutesAndLayerInfo(hostType);
        var layersWithParts = HostObjectProfileUtilities.BindLayersWithParts(
            HostObjectProfileUtilities.GetAllLayers(frameHost.ParentHost), frameHost.ParentHost.GetAllParts(), frameHost.Fv.BottomToTop);

        // The order comes from BindLayersWithParts, and Select and Where both keep it.
        return layersWithParts
            .Select(x => new LayerWithLayerLinkInfoAndParts
            {
                LayerWithLinkInfo = new LayerWithLayerLinkInfo { LayerWithLinkInfo = linkInfo.FindInConfig(frameHost.Document, x.Item1) },
                Parts = x.Item2,
                Layer = x.Item1,
            })
            .Where(x => x.LayerWithLinkInfo.LayerWithLinkInfo != null)
            .ToList();
    }
}
