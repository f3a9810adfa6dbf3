namespace EltaTo.Common.ValueChecking
{
    /// <summary>
    /// Checks a value of any type after it has been read.
    /// </summary>
    public interface IValueCheckForObject
    {
    }
}
