using System;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Utilities.AppDomainUtils;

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
        /// Unless allowEmpty is set, a missing personal path is replaced by the tool's application
        /// data folder.
        /// </summary>
        public DefaultPathSettingsFactory(string initialPersonalPath, bool allowEmpty, string initialCompanyPath)
        {
            _initialPersonalPath = initialPersonalPath;
            _allowEmpty = allowEmpty;
            _initialCompanyPath = initialCompanyPath;
        }

        public static ConfigPaths Create(string initialPersonalPath)
        {
            return new DefaultPathSettingsFactory(initialPersonalPath, false, string.Empty).Construct();
        }

        public ConfigPaths Construct()
        {
            var personalPath = _initialPersonalPath;
            if (!_allowEmpty && string.IsNullOrWhiteSpace(personalPath))
                personalPath = ApplicationData.GetApplicationDataAndToolFolder();

            var result = new ConfigPaths();
            result.Configs.Add(ConfigPath.Create(PathType.Personal, Guid.NewGuid(), true, personalPath ?? string.Empty));
            result.Configs.Add(ConfigPath.Create(PathType.Shared, Guid.NewGuid(), false, _initialCompanyPath ?? string.Empty));
            return result;
        }
    }
}
