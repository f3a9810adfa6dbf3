/*
 * Provides one process-wide ICacheManager: a MemoryCacheManager created on the first read of
 * CacheManager and returned on every later read.
 */
namespace EltaTo.Revit.FramingExtensions4D.Classes.Cache
{
    public static class GlobalCache
    {
        private static ICacheManager _cacheManager;

        public static ICacheManager CacheManager
        {
            get
            {
                if (_cacheManager == null)
                {
                    _cacheManager = new MemoryCacheManager();
                }

                return _cacheManager;
            }
        }
    }
}
