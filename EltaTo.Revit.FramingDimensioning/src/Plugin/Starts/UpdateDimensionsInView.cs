/*
 * Runs DimensionManager.UpdateAll in one transaction on the active document, with repositories and
 * helpers from an ItemsProvider, and reports success once it commits.
 */
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class UpdateDimensionsInView : ICommandStart
    {
        private readonly string _configurationPath;

        public UpdateDimensionsInView(string configurationPath = null)
        {
            _configurationPath = configurationPath;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);
            // No single element is picked, so the element repository is null, and EmptyMessenger
            // is passed in place of the provider's messenger.
            var manager = new DimensionManager(null, itemsProvider.DimensionGroupRepository, itemsProvider.TextNoteGroupEntityRepository, itemsProvider.TagEntityRepository, new EmptyMessenger());
 
            // As with a single update, an exception inside UpdateAll skips Commit, and disposing
            // the started transaction rolls it back.
            using (var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("updateDimensionsInView")))
            {
                tr.Start();
                manager.UpdateAll(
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
