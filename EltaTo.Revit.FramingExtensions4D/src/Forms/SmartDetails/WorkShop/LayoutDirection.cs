namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Where along the host the layout of details starts.
    /// </summary>
    public enum LayoutDirection
    {
        Auto,
        Start,
        End,
        StartEnd,
        Center,
        ByGravityPoint,
        RealIntersection,
        ConnectionCenter
    }
}
