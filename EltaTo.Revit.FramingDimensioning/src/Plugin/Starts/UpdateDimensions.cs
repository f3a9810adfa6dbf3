/*
 * Lets the user pick one element and updates its dimensions in a single Revit transaction. The
 * picked element is wrapped in an entity repository whose keys are parsed from GUID text. A
 * DimensionManager combines that repository with the dimension, text note and tag repositories and
 * the messenger from an ItemsProvider. It then runs Update with the measure configurations,
 * element measurer, builder factory and parameters provider.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class UpdateDimensions : ICommandStart
    {
        private readonly string _configurationPath;

        public UpdateDimensions(string configurationPath = null)
        {
            _configurationPath = configurationPath;
        }
        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
           
            var element = itemsProvider.ElementPicker.PickElement();

            // A cancelled or empty pick returns Cancelled before any transaction starts.
            if (element == null)
                return Result.Cancelled;

            var elementProvider = new ElementProvider<Element>(element);
            // Guid.Parse throws FormatException for key text that is not a GUID.
            var getRepoDimGroup = new EntityRepository<string>(elementProvider, guidText => System.Guid.Parse(guidText));
            var manager = new DimensionManager(getRepoDimGroup, itemsProvider.DimensionGroupRepository, itemsProvider.TextNoteGroupEntityRepository, itemsProvider.TagEntityRepository, itemsProvider.Messenger);

            // Model changes need an open transaction. If Update throws, Commit is skipped, and
            // disposing a started transaction at the end of the using block rolls it back.
            using (var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("updateDimensions")))
            {
                tr.Start();
                manager.Update(
                    itemsProvider.MeasureConfigRepository,
                    itemsProvider.ElementMeasurerGeneric,
                    itemsProvider.ElementMeasureBuilderByConfigFactory,
                    itemsProvider.ParametersProvider
                    );
                tr.Commit();
            }

            return Result.Succeeded;
        }
    }
}
