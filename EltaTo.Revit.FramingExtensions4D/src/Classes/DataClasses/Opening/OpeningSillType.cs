namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The layout of an opening's sill; CustomSillType where a custom join lays it out.
    /// </summary>
    public enum OpeningSillType
    {
        S0Y0X,
        CustomSillType
    }
}
