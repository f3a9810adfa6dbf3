using System.Windows;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryManager.ViewModels;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.UploadingEditingFramework.RepositoryManagerHelpers.Views;

namespace EltaTo.Revit.SmartTags.ConfigWindows;

/// <summary>
/// The manager window of the tagging configurations: the manager panel over the list of the
/// configurations' repository, under the list's header.
/// </summary>
public partial class MainSmartTagsConfigurationForm
{
    private const string MustBeAlive = "MustBeAlive";

    private readonly FrmUploadJointTypes _manager;

    /// <summary>
    /// With "MustBeAlive" the window keeps its own manager up to date: the lists are read anew
    /// each time the window is activated again.
    /// </summary>
    public MainSmartTagsConfigurationForm(string repoManagerMustBeAlive, FrmUploadJointTypes manager,
        string callingAssemblyName, EditConfigurationListViewModel<TaggingConfiguration> configurationList)
    {
        InitializeComponent();
        _manager = manager;
        manager.DataContext = configurationList;
        ManagerHost.Content = manager;
        HeaderText.Text = configurationList.TopSectionHeaderText;
        Title = $"{callingAssemblyName} - {configurationList.TopSectionHeaderText}";
        WindowStyle = manager.ToolWindow ? WindowStyle.ToolWindow : WindowStyle.SingleBorderWindow;

        if (repoManagerMustBeAlive == MustBeAlive)
            Activated += (sender, args) => configurationList.Reload();
    }

    private void Ok_Click(object sender, RoutedEventArgs e)
    {
        if (_manager.ReturnDialogResult)
            DialogResult = true;
        else
            Close();
    }
}
