/*
 * Lets the user pick an existing dimension, reads the dimension group ID stored on it and looks up
 * the configuration recorded for that group, stopping with a message when either is missing. It
 * then opens the configuration tree view limited to that one configuration and hands it an update
 * action. Each time that action runs, it rebuilds the group inside a transaction through
 * DimensionManager. It then replaces the tracked element with a dimension from any newly created
 * group, so the next run works on the current dimensions. An ActionExecutor can be injected before
 * Start; otherwise Start creates one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ac.Mui;
using EltaTo.BimCore.Services.ElementProviders;
using EltaTo.CollectionExtensions;
using EltaTo.Common.Excecutors.Implementations;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.Common.ValueProviders.Interfaces;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Decorator;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Manager;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.DTOs;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;
using EltaTo.Revit.FramingDimensioning.BusinessLogic.Service;
using EltaTo.Revit.FramingDimensioning.Common.Messaging;
using EltaTo.Revit.FramingDimensioning.Common.Pickers.Filters;
using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingDimensioning.Plugin.Providers;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels.TreeViewModels;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.Revit.FramingDimensioning.Plugin.Starts
{
    public class ModifyDimensions : ICommandStart
    {
        private readonly string _configurationPath;
        /// <summary>
        /// Set only through SetActionExecutor; when it is still null, Start creates one from the
        /// UIApplication and passes it to the tree view provider.
        /// </summary>
        private ActionExecutor _actionExecutor;

        public ModifyDimensions(string configurationPath = null) 
        {
            _configurationPath = configurationPath;
        }

        public void SetActionExecutor(ActionExecutor actionExecutor)
        {
            _actionExecutor = actionExecutor;
        }

        public Result Start(UIApplication uiApp)
        {
            var itemsProvider = ItemsProviderFactory.Create(uiApp, _configurationPath);

            if (itemsProvider.ConfigurationsLocationProvider.Provide() == null)
            {
                itemsProvider.Messenger.ShowError(Localization.GetString("messageConfigPathIsInvalidOrDoesntExist"),
                    Localization.GetString("captionPath"));
                return Result.Failed;
            }

            // The filter lets only Dimension elements be picked; a null result is treated as a
            // cancelled pick.
            var picker = new ElementPicker(uiApp.ActiveUIDocument, new TypeSelectionFilter<Dimension>());

            var repo = itemsProvider.MeasureConfigRepository;
            var dimGroupRepo = itemsProvider.DimensionGroupRepository;
            var messenger = itemsProvider.Messenger;
            var element = picker.PickElement();
            if (element == null)
                return Result.Cancelled;

            // When no ID is stored on the element, the empty GUID string is used so the Guid.Parse
            // below still succeeds. The parse-and-format round trip normalizes the text; for
            // example, an uppercase stored GUID becomes the lowercase hyphenated form.
            var dimGroupID = new EntityRepository<string>(new ElementProvider<Element>(element), o => Guid.Parse(o)).Get().FirstOrDefault() ??
                          Guid.Empty.ToString();
            var dg = dimGroupRepo.Get(Guid.Parse(dimGroupID).ToString()).Value;
            // A group that is not found, or one with an empty ConfigID, counts as a dimension with
            // no configuration and ends as Failed.
            if (dg == null || dg.ConfigID == Guid.Empty)
            {
                messenger.ShowMessage(Localization.GetString("messageDimensionDoesNotHaveAnyConfig"),Localization.GetString("captionNotFound"));
                return Result.Failed;
            }
            // Wraps the measure configuration repository so that it yields only the configuration
            // named in the group.
            var singleConfigRepository = new OneItemRepository<MeasureConfiguration>(repo,dg.ConfigName);
            // A group whose configuration no longer exists ends as Cancelled rather than Failed.
            if (!singleConfigRepository.Get(dg.ConfigName).HasValue)
            {
                messenger.ShowMessage(Localization.GetString("messageConfigNotFound"), Localization.GetString("captionNotFound"));

                return Result.Cancelled;
            }

            var mainViewModelProvider =
                new MainTreeViewModelProvider(itemsProvider, new CenterScreenViewPositionInitalizer(), null, true, true);
            if (_actionExecutor == null)
                _actionExecutor = new ActionExecutor(uiApp);

            mainViewModelProvider.SetTaskExecutor(_actionExecutor);

            mainViewModelProvider.SetupModifyDimensions();
            var viewModel = mainViewModelProvider.Provide();
            // Limits the selectable configurations to the group's own configuration.
            viewModel.ConfigurationSelectionViewModel.ChangeRepository(singleConfigRepository);
            var updateAction = ModifyDimensionsAction(uiApp, itemsProvider, dimGroupRepo, messenger, element, viewModel);
            viewModel.SetupModifyDimensions(updateAction);

            // A view closed with a false result ends as Cancelled, even after update actions have
            // run.
            if (!viewModel.ShowView())
                return Result.Cancelled;

            return Result.Succeeded;
        }

        /// <summary>
        /// The lambda captures the element parameter, and the reassignment at its end changes that
        /// captured variable. Each later run therefore builds its DimensionManager from the
        /// dimension chosen by the previous run.
        /// </summary>
        private Action ModifyDimensionsAction(UIApplication uiApp, ItemsProvider itemsProvider,
            IRepository<DimensionGroup> dimensionGroupRepository,
            IMessenger messenger,
            Element element,
            MainTreeViewModel viewModel)
        {
            return () =>
            {
                var dimensionManager = new DimensionManager(new EntityRepository<string>(new ElementProvider<Element>(element), o => Guid.Parse(o)),
                    dimensionGroupRepository,
                    itemsProvider.TextNoteGroupEntityRepository,
                    itemsProvider.TagEntityRepository,
                    messenger);
                // The groups are snapshotted before the update so that a group created by it can
                // be told apart afterwards.
                var oldDimensionGroups = dimensionGroupRepository.Get();
                using (var tr = new Transaction(uiApp.ActiveUIDocument.Document, Localization.GetString("modifyDimensions")))
                {
                    tr.Start();

                    // The update uses whichever configuration is currently selected in the view's
                    // configuration selection.
                    dimensionManager.Update(viewModel.ConfigurationSelectionViewModel.SelectedMeasureConfiguration.Model,
                        itemsProvider.ElementMeasurerGeneric,
                        itemsProvider.ElementMeasureBuilderByConfigFactory,
                        itemsProvider.ParametersProvider);

                    tr.Commit();
                }

                // Runs after Commit, so the new group is already stored; when no new group is
                // found, the element is kept unchanged.
                element = UpdateMissingOldGrouopDimensionElement(uiApp, dimensionGroupRepository, element, oldDimensionGroups);
            };
        }

        private static Element UpdateMissingOldGrouopDimensionElement(UIApplication uiApp,
            IRepository<DimensionGroup> dimensionGroupRepository,
            Element element, List<DimensionGroup> dgOld)
        {
            // Picks the first group whose ID is not among the snapshot IDs; if the update created
            // several groups, only the first is used.
            var newGroup = dimensionGroupRepository.Get().Where(x =>
                    x.ID.In((from y in dgOld select y.ID).ToArray()) == false)
                .FirstOrDefault();
            if (newGroup != null)
            {
                var id = newGroup.Dimensions.FirstOrDefault();
                // The element found for the new group's first dimension ID becomes the element
                // that later updates read the group ID from.
                element = CollectorUtils.GetElement(uiApp.ActiveUIDocument.Document, id);
            }

            return element;
        }
    }
}
