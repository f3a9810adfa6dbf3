/*
 * Holds single-layer connection settings for an outer and an inner corner and passes display setup
 * down to both.
 */
using EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.VM;

namespace EltaTo.Revit.FramingExtensions4D.Forms.PartConfiguration.Model;

public class SingleLayerCornerConnectionSet
{
    private SingleLayerCornerConnectionSettings _outerCorner = new SingleLayerCornerConnectionSettings();
    private SingleLayerCornerConnectionSettings _innerCorner = new SingleLayerCornerConnectionSettings();

    public SingleLayerCornerConnectionSettings OuterCorner
    {
        get => _outerCorner;
        set => _outerCorner = value;
    }

    public SingleLayerCornerConnectionSettings InnerCorner
    {
        get => _innerCorner;
        set => _innerCorner = value;
    }

    /// <summary>
    /// Passes isVJoin to both corners, so when it is true both corners show the V caption on their
    /// L slot.
    /// </summary>
    public void InitDisplayAttributes(bool isVJoin)
    {
        OuterCorner.InitDisplayAttributes(isVJoin);
        InnerCorner.InitDisplayAttributes(isVJoin);
    }
}
