using System.Collections.Generic;
using EltaTo.Repository.Common;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// A folder of configuration files: the configurations read from it, read again on ReLoad,
    /// and the default one.
    /// </summary>
    public interface IConfigurationFilesRepositorySimple<T>
    {
        IEnumerable<DeserializedObjectFromFile<T>> Configurations { get; }

        void ReLoad();

        DeserializedObjectFromFile<T> GetDefaultConfig();
    }
}
