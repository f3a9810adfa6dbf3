namespace EltaTo.SplitExtentions.Persistance
{
    /// <summary>
    /// How a value is checked against its lower bound: Less refuses values below it, LessOrEqual
    /// also refuses the bound itself.
    /// </summary>
    public enum ValidationType
    {
        Less,
        LessOrEqual,
    }
}
