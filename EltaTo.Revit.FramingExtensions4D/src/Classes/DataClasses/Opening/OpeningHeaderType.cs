namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening
{
    /// <summary>
    /// The layout of an opening's header; CustomHeaderType where a custom join lays it out.
    /// </summary>
    public enum OpeningHeaderType
    {
        L0Y0X0Y1Z,
        L1Y3XS1Y3ZSpecial,
        CustomHeaderType
    }
}
