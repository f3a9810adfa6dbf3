/*
 * Decides whether a layer of a given LayerType, at a 1-based index from 1 to 5, should be used.
 * Each item holds one type and five per-layer flags, all on by default, and IsValidForLayer checks
 * the type and the flag together.
 */
using EltaTo.ElementUtils;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.ExportConfig;

public class LayerTypeUtilizationItem
{
    public bool Layer1 { get; set; } = true;
    public bool Layer2 { get; set; } = true;
    public bool Layer3 { get; set; } = true;
    public bool Layer4 { get; set; } = true;
    public bool Layer5 { get; set; } = true;
    public LayerType LayerType { get; set; } = LayerType.Siding;

    private LayerTypeUtilizationItem()
    {
    }

    public LayerTypeUtilizationItem(LayerType layerType)
    {
        LayerType = layerType;
    }

    /// <summary>
    /// Flips every flag, so a freshly built item becomes all off and then passes no index at all.
    /// </summary>
    public void InverseUtilization()
    {
        Layer1 = !Layer1;
        Layer2 = !Layer2;
        Layer3 = !Layer3;
        Layer4 = !Layer4;
        Layer5 = !Layer5;
    }

    public bool IsValidForLayer(LayerType layerType, int layerIndex)
    {
        return LayerType == layerType && IsLayerIndexUtilized(layerIndex);
    }

    /// <summary>
    /// An index of 0, a negative index or one above 5 falls to the default arm and returns false.
    /// </summary>
    private bool IsLayerIndexUtilized(int layerIndex)
    {
        return layerIndex switch
        {
            1 => Layer1,
            2 => Layer2,
            3 => Layer3,
            4 => Layer4,
            5 => Layer5,
            _ => false
        };
    }
}
