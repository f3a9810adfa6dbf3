namespace EltaTo.ElementUtils
{
    /// <summary>
    /// Layer (side) of a wall, floor or roof whose faces are read, or the kind of material layer
    /// of a framed host (its core, sheathing, cavity insulation or siding).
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

        /// <summary>
        /// Any face of the host, as the host gives it.
        /// </summary>
        Revit,

        /// <summary>
        /// The face the layout settings of the tools place the layout on.
        /// </summary>
        Zalteza
    }
}
