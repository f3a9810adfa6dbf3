namespace EltaTo.Common.ExternalApplication
{
    /// <summary>
    /// An external application that keeps a manager of itself, through which it is found among
    /// the host's loaded applications by its add-in id.
    /// </summary>
    public interface IManageableExternalApplication<T>
    {
        ExternalApplicationManager<T> ExternalApplicationManager { get; }
    }
}
