using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Cache
{
    /// <summary>
    /// Represents a memory cache manager
    /// </summary>
    public class MemoryCacheManager : ICacheManager, IDisposable
    {
        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <typeparam name="T">Type</typeparam>
        /// <param name="key">The key of the value to get.</param>
        /// <returns>The value associated with the specified key.</returns>
        public T Get<T>(string key) where T : class
        {
            try
            {
                if (IsSet(key))
                {
                    // A stored value of another type makes the cast throw, and this returns null
                    // instead.
                    return (T)Cache[key];
                }
            }
            catch
            {
                return default(T);
            }

            return default(T);
        }

        public T GetBuiltInType<T>(string key)
        {
            try
            {
                if (IsSet(key))
                {
                    return (T)Cache[key];
                }
            }
            catch
            {
                return default(T);
            }

            return default(T);
        }

        /// <summary>
        /// A null factory result is not stored, so the factory runs again on the next call.
        /// </summary>
        public T Get<T>(string key, Func<T> factory) where T : class
        {
            var value = Get<T>(key);
            if (value == null)
            {
                var result = factory();

                if (result != null)
                {
                    Set(key, result);
                    return result;
                }
            }

            return value;
        }

        /// <summary>
        /// The key is the type's full name, so one entry per type.
        /// </summary>
        public T Get<T>()where T : class
        {
            var type = typeof(T);
            return Get<T>(type.FullName);
        }

        public T Get<T>(Func<T> factory) where T : class
        {
            var type = typeof(T);
            if (IsSet(type.FullName))
            {
                return Get<T>(type.FullName);
            }

            if (factory != null)
            {
                var result = factory();

                if (result != null)
                {
                    Set(type.FullName, result);
                    return result;
                }
            }

            return default(T);
        }


        /// <summary>
        /// Adds a new representation.
        /// </summary>
        /// <param name="key">The key of the cached value.</param>
        /// <param name="data">The value associated with the specified key.</param>
        public void Set(string key, object data)
        {
            if (data == null)
                return;

            // Remove then Add replaces the entry, since Add does not overwrite an existing key.
            if (IsSet(key))
            {
                Remove(key);
            }

            // The default policy sets no expiry, so entries stay until removed or evicted under
            // memory pressure.
            Cache.Add(new CacheItem(key, data), new CacheItemPolicy());
        }


        public bool IsSet(string key)
        {
            return Cache.Contains(key);
        }

        /// <summary>
        /// Removes the value with the specified key from the cache
        /// </summary>
        /// <param name="key">The key of the value to remove.</param>
        public void Remove(string key)
        {
            Cache.Remove(key);
        }


        public void Remove<T>() where T : class 
        {
            var type = typeof(T);

            if (IsSet(type.FullName))
            {
                Remove(type.FullName);
            }
        }

        /// <summary>
        /// Clear all cache data
        /// </summary>
        public void Clear()
        {
            // Removes entries one by one while iterating the cache.
            foreach (var item in Cache)
            {
                Remove(item.Key);
            }
        }

        /// <summary>
        /// If it is necessery at closing
        /// </summary>
        public virtual void Dispose()
        {
        }

        /// <summary>
        /// Gets the underlying object cache.
        /// </summary>
        protected ObjectCache Cache => MemoryCache.Default;
    }
}
