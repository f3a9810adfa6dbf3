/*
 * Assembles a GirderInserterUpdater for a Revit application. It combines a document wrapper and an
 * insertion-data provider built from config, side-beam, host-roof, plane, correction, boundary and
 * by-config providers. It adds a parameter setter and the info and schema providers used for
 * saving. Construct returns null if any construction step throws. A second builder assembles a
 * variant that takes its config from a selection provider given the stored caption, and its girder
 * symbol from a rafter symbol provider.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.ConfigsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.RafterSymbolProviderByCinfig;
using EltaTo.ElementUtils;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    public class WoodenGirderInserterFactory: IFactory<GirderInserterUpdater, UIApplication>
    {
        /// <summary>
        /// Passed only to the selection provider in the UI-based builder.
        /// </summary>
        private string _caption;

        public WoodenGirderInserterFactory(string caption)
        {
            _caption = caption;
        }
        public GirderInserterUpdater Construct(UIApplication uiApp)
        {
            GirderInserterUpdater girderInserterUpdater =null;
            try
            {
                var docH = new DocumentContainer(uiApp, false, true);
                var girderInsertionDataProvider = ConstructInsertionDataProvider(docH);

                var girderParametersSetter = new GirderParametersSetter(docH, 
                    new ParametersWithValuesForInsertedGirderProvider(docH));

                // The info and schema providers are set through property initializers because the
                // constructor leaves them unset, and both Insert and Modify need them.
                girderInserterUpdater = new GirderInserterUpdater(docH,
                    girderInsertionDataProvider,
                    girderParametersSetter)
                {
                    GirderInsertionInfoProvider = new GirderInsertionInfoFromDataProvider(),
                    GirderPersistanceSchemaProvider = new GirderPersistanceSchemaProvider()
                };
            }
            catch
            {
                
            }
            return girderInserterUpdater;
        }

        /// <summary>
        /// Configuration here comes from the default configuration provider rather than from a
        /// selection step.
        /// </summary>
        private GirderInsertionDataProvider ConstructInsertionDataProvider(DocumentContainer docH)
        {
            return new GirderInsertionDataProvider(docH,
                new GirderDefaultInsertionConfigurationProvider(docH),
                new GirderSideBeamsProvider(docH),
                new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                new GirderPlaneDatumProvider(docH),
                new FromToBeamCorectionProvider(docH),
                new RidgeBoundaryProvider(docH),
                new GirderInsertionDataByConfigProvider(docH)

            );
        }

        /// <summary>
        /// Same provider chain as above, except that the configuration and girder symbol come from
        /// a selection provider and a rafter symbol provider set to RoofBeamType.Girder.
        /// </summary>
        private GirderInsertionDataWithDefaultConfigUIProvider ConstructInsertionDataProviderWithDefaultConfigUI(DocumentContainer docH)
        {
            return new GirderInsertionDataWithDefaultConfigUIProvider(docH,
                new RafterInsertionConfigBySelectionProvider(docH, _caption),

                new RafterSymbolProvider(docH, RoofBeamType.Girder),

                new GirderSideBeamsProvider(docH),
                new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                new GirderPlaneDatumProvider(docH),
                new FromToBeamCorectionProvider(docH),
                new RidgeBoundaryProvider(docH),
                new GirderInsertionDataByConfigProvider(docH)

                );
        }
    }
}
