// Stand-in for the host API (RevitAPI): Autodesk.Revit.DB.FabricationConfiguration, the fabrication configuration of a document.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class FabricationConfiguration : APIObject
    {
        private static readonly Dictionary<Document, FabricationConfiguration> Configurations = new Dictionary<Document, FabricationConfiguration>();

        public List<FabricationService> Services { get; } = new List<FabricationService>();

        /// <summary>
        /// Never null here; Revit gives null for a document with no fabrication configuration.
        /// </summary>
        public static FabricationConfiguration GetFabricationConfiguration(Document document) =>
            Configurations.TryGetValue(document, out FabricationConfiguration configuration) ? configuration : (Configurations[document] = new FabricationConfiguration());

        public IList<FabricationService> GetAllLoadedServices() => Services.ToList();
    }
}
