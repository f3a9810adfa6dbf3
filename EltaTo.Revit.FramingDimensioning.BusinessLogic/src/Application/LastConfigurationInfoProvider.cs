using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Repository.Repositories.Interfaces;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Application
{
    /// <summary>
    /// The name of the configuration used last, as the saved application settings keep it; null
    /// before any configuration was used.
    /// </summary>
    public class LastConfigurationInfoProvider : IProvider<string>
    {
        private readonly IGetRepositoryWithMaybe<AppSettings> _appSettingsRepository;

        public LastConfigurationInfoProvider(IGetRepositoryWithMaybe<AppSettings> appSettingsRepository)
        {
            _appSettingsRepository = appSettingsRepository;
        }

        public string Provide()
        {
            var settings = _appSettingsRepository.Get(nameof(AppSettings));
            return settings.HasValue ? settings.Value.LastUsedConfigurationName : null;
        }
    }
}
