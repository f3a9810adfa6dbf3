namespace EltaTo.SplitExtentions.Enums
{
    /// <summary>
    /// Whether a value must stay above its bound (Less) or may not reach it (LessOrEqual).
    /// </summary>
    public enum ValidationType
    {
        Less,
        LessOrEqual,
    }
}
