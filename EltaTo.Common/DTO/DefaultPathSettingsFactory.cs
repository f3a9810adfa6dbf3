using System;
using EltaTo.Repository.Data.Factory.Interfaces;

namespace EltaTo.Common.DTO
{
    /// <summary>
    /// The default locations: the personal one (selected) at index 0 and the company one at
    /// index 1.
    /// </summary>
    public class DefaultPathSettingsFactory : IFactory<ConfigPaths>
    {
        private readonly string _initialPersonalPath;
        private readonly bool _allowEmpty;
        private readonly string _initialCompanyPath;

        public DefaultPathSettingsFactory() : this(string.Empty, true, string.Empty)
        {
        }

        /// <summary>
        /// Unless allowEmpty is set, a missing personal path makes Construct throw.
        /// </summary>
        public DefaultPathSettingsFactory(string initialPersonalPath, bool allowEmpty, string initialCompanyPath)
        {
            _initialPersonalPath = initialPersonalPath;
            _allowEmpty = allowEmpty;
            _initialCompanyPath = initialCompanyPath;
        }

        public static ConfigPaths Create(string initialPersonalPath)
        {
            return new DefaultPathSettingsFactory(initialPersonalPath, true, string.Empty).Construct();
        }

        public ConfigPaths Construct()
        {
            if (!_allowEmpty && string.IsNullOrWhiteSpace(_initialPersonalPath))
                throw new ArgumentException("No personal path for the default locations.");

            var result = new ConfigPaths();
            result.Configs.Add(ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, _initialPersonalPath ?? string.Empty));
            result.Configs.Add(ConfigPath.Create(PathType.Shared, Guid.NewGuid(), false, _initialCompanyPath ?? string.Empty));
            return result;
        }
    }
}
