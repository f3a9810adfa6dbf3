namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Layer (side) of a wall, floor or roof whose faces are read, or the kind of material layer
    /// of a framed host (its core, sheathing, cavity insulation or siding); Revit: the face as the
    /// host model gives it, whatever layer it bounds.
    /// </summary>
    public enum LayerType
    {
        Top,
        Bottom,
        Exterior,
        Interior,
        Core,
        Sheathing,
        CavityInsulation,
        Siding,
        Revit
    }
}
