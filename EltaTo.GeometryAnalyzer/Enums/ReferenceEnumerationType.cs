namespace EltaTo.GeometryAnalyzer.Enums
{
    /// <summary>
    /// Reference edge a dovetail mortise is measured from.
    /// </summary>
    public enum ReferenceEnumerationType
    {
    }
}
