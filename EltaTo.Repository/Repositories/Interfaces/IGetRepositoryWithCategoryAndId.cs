namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository whose items are read by category and id (the dimension groups of a measure
    /// rule); the screens pass it on to the rule view models.
    /// </summary>
    public interface IGetRepositoryWithCategoryAndId<T>
    {
    }
}
