/*
 * Lets the user pick one dimension and deletes it through DimensionManager inside a single
 * transaction. The pick is restricted by two selection filters that must both accept an element:
 * it has to be a Dimension, and it must also pass a DimensionFilter built from the schema
 * provider. DimensionManager receives an entity repository built on the picked element, along with
 * the dimension-group, text-note-group and tag repositories and the messenger.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Filters;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using Ac.Mui;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class DeleteDimensions : ICommandStart
    {
        private string _configurationPath;

        public DeleteDimensions(string configurationPath)
        {
            _configurationPath = configurationPath;
        }

        /// <summary>
        /// Leaves _configurationPath null, and that null is what ItemsProviderFactory.Create
        /// receives in Start.
        /// </summary>
        public DeleteDimensions()
        {
            
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);

            var dimensionFilter = new TypeSelectionFilter<Dimension>();
            var dimensionBelongsToFramingFilter = new DimensionFilter(itemsProvider.SchemaProvider);

            var elementPicker = new ElementPicker(uiApp.ActiveUIDocument, new ComposedByAndSelectionFilter(new ISelectionFilter[] { dimensionFilter, dimensionBelongsToFramingFilter }));
            var dimension =  elementPicker.PickElement();

            // When the pick returns null the command returns Cancelled, before any repository or
            // transaction is created.
            if (dimension == null)
            {
                return Result.Cancelled;
            }

            // Reads entity data from the picked dimension only. The converter turns stored strings
            // into Guids with Guid.Parse, which throws a FormatException for a string that is not
            // a GUID.
            var entityRepositoryWithUniqueConstraint = new EntityRepository<string>(new ElementProvider<Element>(dimension)
                                                                            , o => Guid.Parse(o));

            var dimensionManager = new DimensionManager(entityRepositoryWithUniqueConstraint
                                                        , itemsProvider.DimensionGroupRepository
                                                        , itemsProvider.TextNoteGroupEntityRepository
                                                        , itemsProvider.TagEntityRepository
                                                        , itemsProvider.Messenger);

            // The whole deletion is one transaction, so it is committed as a single step.
            using (var transaction = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("deleteDimensions")))
            {
                transaction.Start();
                dimensionManager.Delete();
                transaction.Commit();
            }

            return Result.Succeeded;
        }
    }
}
