namespace EltaTo.Common.DTO
{
    /// <summary>
    /// Kind of a configuration files' location.
    /// </summary>
    public enum PathType
    {
        Personal,
        Shared,
        SharedNetwork,
        Auto
    }
}
