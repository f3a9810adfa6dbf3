namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A repository of the configurations of type T kept as files in one folder.
    /// </summary>
    public interface IConfigurationFilesRepositorySimple<T>
    {
    }
}
