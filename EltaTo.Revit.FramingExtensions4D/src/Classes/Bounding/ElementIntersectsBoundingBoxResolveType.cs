namespace EltaTo.Revit.FramingExtensions4D.Classes.Bounding
{
    /// <summary>
    /// What is done with a framing member that runs into a box it may not cross: it is deleted,
    /// or moved clear of the box where it can be.
    /// </summary>
    public enum ElementIntersectsBoundingBoxResolveType
    {
        Delete,
        Move
    }
}
