namespace EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes
{
    /// <summary>
    /// How a frame end meets the next host: L joins (outer L, inner LI), T, the free ends (F and
    /// its split, T-butt and L-butt forms), the V joins of sloped hosts, the X crossings and the
    /// T connections seen from the joined wall (T_EL, T_IL, T_EF, T_IF). ALL is the filter value
    /// that accepts every join; WallJoinTypeUtils groups the values.
    /// </summary>
    public enum WallJoinType
    {
        None,
        ALL,
        L,
        LI,
        T,
        F,
        FTS,
        FE,
        FS,
        FLI,
        FLE,
        FTI,
        FWS,
        FWE,
        FSplitted,
        FX,
        V,
        VI,
        VFE,
        VFI,
        VNone,
        XL,
        XLI,
        XNone,
        T_EL,
        T_IL,
        T_EF,
        T_IF,
        Standard
    }
}
