using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Common.Model
{
    /// <summary>
    /// The dimension types of a document, as display items whose id is the type's element id.
    /// </summary>
    public interface IDimensionTypesRepository : IGetRepositoryWithMaybe<DisplayModel>
    {
    }
}
