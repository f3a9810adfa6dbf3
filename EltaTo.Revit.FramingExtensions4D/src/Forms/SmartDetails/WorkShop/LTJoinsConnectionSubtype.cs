namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop
{
    /// <summary>
    /// Which wall joins a join rule keeps: all, only those whose walls meet, or only those with a gap.
    /// </summary>
    public enum LTJoinsConnectionSubtype
    {
        AllJoins,
        WithoutGap,
        WithGap
    }
}
