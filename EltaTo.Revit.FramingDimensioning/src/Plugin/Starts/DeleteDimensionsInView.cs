/*
 * Empties the dimension-group, text-note-group and tag repositories built by ItemsProviderFactory.
 * Inside one transaction it reads each repository and deletes its entries one ID at a time,
 * without asking the user to confirm or to choose which ones.
 */
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class DeleteDimensionsInView : ICommandStart
    {
        private string _configurationPath;

        public DeleteDimensionsInView(string configurationPath)
        {
            _configurationPath = configurationPath;
        }

        /// <summary>
        /// Leaves _configurationPath null, and that null is passed to ItemsProviderFactory.Create.
        /// </summary>
        public DeleteDimensionsInView()
        {
            
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);

            using (var transaction = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("deleteDimensionsInView")))
            {
                transaction.Start();

                // The three stores are cleared separately, each from its own Get result, so an
                // entry left without a matching group is removed as well.
                foreach (var item in itemsProvider.DimensionGroupRepository.Get())
                {
                    itemsProvider.DimensionGroupRepository.Delete(item.ID);
                }

                foreach (var item in itemsProvider.TextNoteGroupEntityRepository.Get())
                {
                    itemsProvider.TextNoteGroupEntityRepository.Delete(item.ID);
                }

                foreach (var item in itemsProvider.TagEntityRepository.Get())
                {
                    itemsProvider.TagEntityRepository.Delete(item.ID);
                }

                transaction.Commit();
            }

            return Result.Succeeded;
        }
    }
}
