using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Providers
{
    /// <summary>
    /// Picks, from the configurations offered, the one of the given name; none when no name matches.
    /// </summary>
    public class MeasureConfigCollectionProviderByName : IValueProvider<IEnumerable<MeasureConfiguration>, MeasureConfiguration>
    {
        private readonly string _name;

        public MeasureConfigCollectionProviderByName(string name)
        {
            _name = name;
        }

        public MeasureConfiguration Provide(IEnumerable<MeasureConfiguration> configurations)
        {
            return configurations?.FirstOrDefault(x => x.Name == _name);
        }
    }
}
