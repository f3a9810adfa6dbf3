namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Kind of join at the end of a host element.
    /// </summary>
    public enum EndConnections
    {
        None,
        Free,
        T,
        TB,
        V,
        LI,
        LBI,
        LO,
        LBO
    }
}
