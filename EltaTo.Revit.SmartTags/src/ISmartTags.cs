namespace EltaTo.Revit.SmartTags
{
    /// <summary>
    /// Tags the elements of views by their tagging configuration.
    /// </summary>
    public interface ISmartTags
    {
    }
}
