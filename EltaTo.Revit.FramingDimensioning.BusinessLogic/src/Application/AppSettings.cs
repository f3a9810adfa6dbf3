using System;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Config;

namespace EltaTo.Revit.FramingDimensioning.BusinessLogic.Application
{
    /// <summary>
    /// What the smart dimensions remember between runs: the configuration used last.
    /// </summary>
    public class AppSettings : IConfiguration
    {
        public string Name { get; set; }

        public Guid LastUsedConfiguration { get; set; }

        public string LastUsedConfigurationName { get; set; }
    }
}
