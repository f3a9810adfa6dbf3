namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// What is done with the geometry of an inserted detail and the elements it meets.
    /// </summary>
    public enum GeometryCutJoinType
    {
        None,
        Cut,
        Join,
        CutAndJoin,
        ByDetailgeometry
    }
}
