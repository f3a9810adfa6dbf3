namespace EltaTo.Common.Models.Base
{
    /// <summary>
    /// An item that a repository manager lists and that can be dragged from it.
    /// </summary>
    public interface IRepositoryItemViewModel
    {
        string FullName { get; }
    }
}
