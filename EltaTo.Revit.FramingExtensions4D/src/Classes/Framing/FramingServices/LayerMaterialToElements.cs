using Autodesk.Revit.DB;
using EltaTo.CompoundStructureExtensions.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.FramingServices;

/// <summary>
/// Gives the members of a frame the material of the layer they frame, when the settings ask for
/// it.
/// </summary>
public class LayerMaterialToElements
{
    private const string StructuralMaterialParameter = "Structural Material";
    private readonly WallFramingManager _frameManager;

    public LayerMaterialToElements(WallFramingManager frameManager)
    {
        _frameManager = frameManager;
    }

    /// <summary>
    /// A layer without a material of its own (none, or a stand-in material of curtain walls and
    /// external layers) leaves the members as they are.
    /// </summary>
    public void CopyMaterialToAllElements()
    {
        if (!GLOBAL_SETTINGS.CopyMaterialFromLayerToElements)
            return;

        ElementId materialId = _frameManager.FrameHostProfile.GetCurrentLayer()?.Layer?.MaterialId;
        if (materialId == null || materialId == ElementId.InvalidElementId
            || CompoundStructureLayerInfo.IsDummyCurtainWallLayerMaterialId(materialId)
            || CompoundStructureLayerInfo.IsDummyExternalLayersMaterialId(materialId))
            return;

        foreach (FamilyInstance beam in _frameManager.Frame.GetAllFrameBeams(_frameManager.FrameHost.Document, false, false))
            FramingParameterUtils.SetParameterValue(beam, StructuralMaterialParameter, materialId);
    }
}
