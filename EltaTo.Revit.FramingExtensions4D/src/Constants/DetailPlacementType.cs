namespace EltaTo.Revit.FramingExtensions4D.Constants
{
    /// <summary>
    /// How a detail type is placed: along a line or at a point.
    /// </summary>
    public enum DetailPlacementType
    {
        Undefined,
        LineBased,
        PointBased
    }
}
