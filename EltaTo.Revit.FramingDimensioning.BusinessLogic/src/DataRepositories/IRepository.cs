using System;
using System.Collections.Generic;
using EltaTo.CollectionExtensions;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories
{
    /// <summary>
    /// Items kept by their ID: all of them, one by its ID text, saved (replacing one with the
    /// same ID) and deleted by ID.
    /// </summary>
    public interface IRepository<T>
    {
        List<T> Get();

        Maybe<T> Get(string id);

        void Save(T item);

        void Delete(Guid id);
    }
}
