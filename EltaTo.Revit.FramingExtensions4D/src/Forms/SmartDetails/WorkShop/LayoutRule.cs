namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// How details are spaced along the host.
    /// </summary>
    public enum LayoutRule
    {
        fixednumberAndfixeddistance,
        FixedNumberAndRelativeToLength,
        fixedmaxdistance,
        FixedSpacing
    }
}
