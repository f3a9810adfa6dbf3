using System.Collections.Generic;
using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Parts;

/// <summary>
/// A layer of a host with its framing link and the parts that lie in it.
/// </summary>
public class LayerWithLayerLinkInfoAndParts
{
    public LayerWithLayerLinkInfo LayerWithLinkInfo { get; set; }

    /// <summary>
    /// The layer of the host's structure.
    /// </summary>
    public CompoundStructureLayerInfo Layer { get; set; }

    public List<Part> Parts { get; set; } = new List<Part>();
}
