using System.Collections.Generic;

namespace EltaTo.Repository.Repositories.Interfaces
{
    /// <summary>
    /// Reads the items kept for one category (a category id; -1 stands for all categories).
    /// </summary>
    public interface IRepositoryGetForCategory<T>
    {
        List<T> GetForCatagory(long category);
    }
}
