namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// How the align commands line up the split lines of a layout.
    /// </summary>
    public enum AllignType
    {
        OneByOne,
        SplitsByOne,
        SplitsByTwo,
    }
}
