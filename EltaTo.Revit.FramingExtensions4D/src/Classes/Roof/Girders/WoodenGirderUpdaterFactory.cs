/*
 * Builds a GirderInserterUpdater set up to update a girder that was already inserted. It creates
 * one document container, then a data provider that selects the girder and rebuilds its insertion
 * data from saved info and the surrounding roof. It also creates a parameter setter, and the
 * updater receives the info and schema providers that its Insert and Modify use when saving.
 */
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementExtentions;
using EltaTo.Repository.Data.Factory.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Models;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Boundary;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.GirderHostRoof;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Girders;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.Parameters;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Providers.SideBeams;
using EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.Setters;
using EltaTo.ElementUtils;
using Autodesk.Revit.UI;
using Ac.Mui;
using EltaTo.Common.UI;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders
{
    public class WoodenGirderUpdaterFactory : IFactory<GirderInserterUpdater, UIApplication>
    {
        private string _caption;

        public WoodenGirderUpdaterFactory(string caption)
        {
            _caption = caption;
        }

        /// <summary>
        /// Returns null if any construction step throws, so callers must check the result.
        /// </summary>
        public GirderInserterUpdater Construct(UIApplication uiApp)
        {
            GirderInserterUpdater girderInserterUpdater = null;
            try
            {
                // One container is passed to every provider, the setter and the updater, so all of
                // them read and change the same document.
                var docH = new DocumentContainer(uiApp, false, true);

                // A single schema provider is shared by the girder selection, the info reader and
                // the saver, so reads and writes use the same schema.
                var persistanceSchemaProvider = new GirderPersistanceSchemaProvider();


                // The inserted girder is selected with setting 1 and the given prompt. Its saved
                // info is then read and turned into data, which is completed from side beams, host
                // roof, plane datum, corrections, ridge boundary and configuration.
                IProvider<GirderInsertionData> girderInsertionDataProvider =
                    new GirderInsertionDataForUpdateProvider(docH,
                        new InsertedGirderProvider(docH, persistanceSchemaProvider, 1, 
                            Localization.GetString("messageSelectInsertedGirder", "Please select insterted Girder.")),

                        new GirderInsertionInfoProvider(persistanceSchemaProvider),
                        new GirderInsertionDataFromInfoProvider(docH),


                        new GirderSideBeamsForUpdateProvider(docH),
                        new GirderHostRoofProvider(docH, new SideBeamHostRoofProvider(docH)),
                        new GirderPlaneDatumProvider(docH),
                        new FromToBeamCorectionProvider(docH),
                        new RidgeBoundaryProvider(docH),
                        new GirderInsertionDataByConfigProvider(docH)
                    );
                    

                // The setter fills parameters from values provided for the inserted girder, and
                // the updater calls it after centring the beam.
                var girderParametersSetter = new GirderParametersSetter(docH,
                    new ParametersWithValuesForInsertedGirderProvider(docH));

                // Both properties must be set here because the updater dereferences them without
                // null checks. If either were missing, it would throw inside the updater's try and
                // Insert or Modify would return false.
                girderInserterUpdater = new GirderInserterUpdater(docH,
                    girderInsertionDataProvider,
                    girderParametersSetter)
                {
                    GirderInsertionInfoProvider = new GirderInsertionInfoFromDataProvider(),
                    GirderPersistanceSchemaProvider = persistanceSchemaProvider

                };
            }
            catch (System.Exception e)
            {

            }

            return girderInserterUpdater;
        }
    }
}
