/*
 * Opens the modal Smart Tags configuration manager inside Revit. Show builds an upload form, two
 * system entries and an edit list over the XML tagging repository, then hands them to the main
 * form. It applies styles to that form and shows it as a dialog. The dialog blocks until it is
 * closed, and only after that is a supplied repository manager view model marked alive again.
 * Dropping an item onto a configuration only renames that configuration; nothing else is moved.
 */
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using EltaTo.BimCore;
using EltaTo.Common;
using EltaTo.Common.Models.Base;
using EltaTo.Common.Models.SQLiteDataBase;
using EltaTo.Common.UI;
using EltaTo.Common.UI.ViewInitialization.ViewInitiliazers;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.ElementUtils;
using EltaTo.Revit.FramingDimensioning.DataAccess.Repositories;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views;
using EltaTo.Wpf.Styles;
using Autodesk.Revit.UI;
using GongSolutions.Wpf.DragDrop;

namespace EltaTo.Revit.SmartTags.ConfigWindows
{
    public partial class ShowTagsConfiguration
    {
        public static void Show(UIApplication uiApp, RepositoriesUIViewModel repoManagerVm = null, bool returnDialogResult = false)
        {
            // The name of the assembly running this code, passed to the per-configuration view
            // models and to the main form.
            Assembly callingAssembly = Assembly.GetExecutingAssembly();
            string callingAssemblyName = callingAssembly.GetName().Name;

            // Sets the library path before any repository or form below is created.
            ConfigurationPaths.SetRepositoryBimCadLibraryPath();

            var frmUploadJointTypes = new FrmUploadJointTypes();
            frmUploadJointTypes.ToolWindow = false;
            frmUploadJointTypes.ForFramingDimensioningDetailsConfig = true;

            var installationPath = InstallationPath.GetInstallationPath();

            // Dropping an item onto a configuration renames it: the configuration takes the
            // dragged item's FullName. A drop on any other target, or on no item, does nothing.
            void moveItemAction(
                UploadDetailOrTagSlotsViewModelBase sourceVm,
                IRepositoryItemViewModel sourceItem,
                IDropInfo dropInfo)
            {
                
                var targetItem = dropInfo.TargetItem as TreeViewItemModel;
                if (targetItem?.Value is EltaTo.Repository.Common.DeserializedObjectFromFile<TaggingConfiguration> conf)
                    conf.Item.ConfigurationName = sourceItem.FullName;
            };

            // The command only forwards its three arguments to the local handler above.
            frmUploadJointTypes.MoveItemAction =
                new MoveItemCommand((msourceVm, sourceItem, dropInfo) => moveItemAction(msourceVm, sourceItem, dropInfo));

            frmUploadJointTypes.ReturnDialogResult = returnDialogResult;

            var systemItems = new List<SqlItemModel>();

            // Both system entries share the same ID and differ only in Name and in their
            // one-character FullName.
            systemItems.Add(
                new SqlItemModel
                {
                    ID = TaggingRepository.ConfigurationForAllMessage,
                    Name = RepositoriesUIViewModel.NewFolderName,
                    FullName = char.ConvertFromUtf32(46),// Character code "."
                    PreviewImageFullPath = string.Empty,
                });

            systemItems.Add(
                new SqlItemModel
                {
                    ID = TaggingRepository.ConfigurationForAllMessage,
                    Name = RepositoriesUIViewModel.NewFileName,
                    FullName = char.ConvertFromUtf32(93),//Character code "]"
                    PreviewImageFullPath = string.Empty,
                });

            // Configurations are read as .xml files under the tagging repository path.
            var repo = new FileRepository(
                TaggingRepository.RepositoryPath,
                ".xml");

            // Each edit view model gets its own TaggingConfigurationViewModel, built on demand
            // through this factory and tagged with the assembly name.
            var editConfigurationListvm = new EditConfigurationListViewModel<TaggingConfiguration>(
                repo,
                editVm => new TaggingConfigurationViewModel(callingAssemblyName, editVm),
                new TaggingConfigRepositoryManager(),
                null,
                systemItems);

            editConfigurationListvm.TopSectionHeaderText = "Configurations of Tags";
            editConfigurationListvm.EnableToIncludeDocItemsInRepo = false;

            // A null repoManagerVm is passed to the form as the MustBeAlive string; a supplied one
            // is passed as an empty string.
            var repoManagerVmMustBeAliveString = repoManagerVm == null ? "MustBeAlive" : string.Empty;

            var mainSmartTagsConfigurationForm = new MainSmartTagsConfigurationForm(
                repoManagerVmMustBeAliveString,
                frmUploadJointTypes,
                callingAssemblyName,
                editConfigurationListvm);

            // Fixed starting size, set before the window's settings are bound to a file.
            mainSmartTagsConfigurationForm.Width = 1650;
            mainSmartTagsConfigurationForm.Height = 850;

            ConfigurabelWindowSettingsAutomatic.BindWindowSettingsToFile(
                mainSmartTagsConfigurationForm,
                "SmartTagsManager2.xml");

            defineStylesAndPath(mainSmartTagsConfigurationForm);

            var result = uiApp.ShowWindowAsDialog(mainSmartTagsConfigurationForm);

            // Reached only after the dialog closes, since ShowWindowAsDialog blocks until then.
            if(repoManagerVm != null)
            {
                repoManagerVm.RepositoryManagerIsAlive = true;
            }

            return;

            // Applies the shared GeneralStyles.xaml first, then a per-window user style file. That
            // file's name is the window type name plus UserStyleBasePath, for example
            // MainSmartTagsConfigurationForm followed by that suffix. Both files are under the
            // installation's Styles folder. installationPath comes from the enclosing method and
            // is already set when this runs.
            void defineStylesAndPath(System.Windows.Window window)
            {
                var generalStylePath = Path.Combine(
                    installationPath,
                    "Styles",
                    "GeneralStyles.xaml");

                GeneralStylesAssigner.AssignGeneralStylesInWindowToXamlFile(
                    window,
                    generalStylePath
                );

                var userStylePath = Path.Combine(
                    installationPath,
                    "Styles",
                    $"{window.GetType().Name}{GeneralStylesAssigner.UserStyleBasePath}");

                GeneralStylesAssigner.AssignUserStylesInWindowToXamlFile(
                    window,
                    userStylePath,
                    true
                );
            }
        }
    }
}
