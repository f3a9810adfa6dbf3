using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    /// <summary>
    /// Picks, from the configurations offered, the one that the key provider names (the last used
    /// configuration): by its ID, or else by its name; none when nothing matches.
    /// </summary>
    public class MeasureConfigCollectionProviderById : IValueProvider<IEnumerable<MeasureConfiguration>, MeasureConfiguration>
    {
        private readonly IProvider<string> _keyProvider;

        public MeasureConfigCollectionProviderById(IProvider<string> keyProvider)
        {
            _keyProvider = keyProvider;
        }

        public MeasureConfiguration Provide(IEnumerable<MeasureConfiguration> configurations)
        {
            var key = _keyProvider?.Provide();
            if (string.IsNullOrEmpty(key) || configurations == null)
                return null;

            var list = configurations.ToList();
            return list.FirstOrDefault(x => x.ID.ToString() == key) ?? list.FirstOrDefault(x => x.Name == key);
        }
    }
}
