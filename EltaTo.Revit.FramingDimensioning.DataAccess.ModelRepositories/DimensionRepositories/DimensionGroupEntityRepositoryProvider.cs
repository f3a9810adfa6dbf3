/*
 * Builds the repository of dimension groups for the active view.
 */
using Autodesk.Revit.UI;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Providers;
using EltaTo.Revit.FramingDimensioning.Common.Factories;

namespace EltaTo.Revit.FramingDimensioning.DataAccess.DimensionRepositories
{
    /// <summary>
    /// The dimension groups of the active view, in the dimensions' schema.
    /// </summary>
    public class DimensionGroupEntityRepositoryProvider : IProvider<DimensionGroupEntityRepository>
    {
        private readonly UIApplication _uiApp;

        public DimensionGroupEntityRepositoryProvider(UIApplication uiApp)
        {
            _uiApp = uiApp;
        }

        public DimensionGroupEntityRepository Provide()
        {
            // A new repository is built on every call from the UI document active at that moment;
            // its schema is made under the name "DimensionRepository", and groups are told apart
            // by their ID.
            return new DimensionGroupEntityRepository(new ActiveViewProvider(_uiApp.ActiveUIDocument),
                new DimensionSchemaProvider(new SchemaFactory("DimensionRepository")), dg => dg.ID);
        }
    }
}
