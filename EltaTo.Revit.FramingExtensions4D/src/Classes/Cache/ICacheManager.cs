using System;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>
    /// A cache of values by key, or by their type's full name, for the length of a command.
    /// </summary>
    public interface ICacheManager
    {
        T Get<T>(string key) where T : class;

        T Get<T>(string key, Func<T> factory) where T : class;

        T Get<T>(Func<T> factory) where T : class;

        void Set(string key, object data);

        bool IsSet(string key);

        void Remove<T>() where T : class;

        void Clear();
    }
}
