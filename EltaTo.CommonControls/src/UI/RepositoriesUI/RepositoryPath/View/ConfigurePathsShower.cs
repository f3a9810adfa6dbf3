/*
 * Collects settings for the configuration-paths dialog through chained setters, each of which
 * returns the same instance. ShowDialog then builds a repository, a path view-model builder, the
 * main view model and the window, and shows the window modally. Every field starts with a default
 * (localized captions and labels, a folder browser, User access), so any setter can be skipped.
 * The repository is either the one given to SetRepository or one built from the stored path
 * values. In both cases the access mode is applied before the view model receives the repository.
 */
#region Imports

using System.Windows.Media;
using Ac.Mui;
using EltaTo.Common;
using EltaTo.CommonControls.Services;
using EltaTo.CommonControls.Services.ItemBrowser;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.Builders;
using EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.ModelView;
using EltaTo.Repository.Repositories.Interfaces;

#endregion

namespace EltaTo.CommonControls.UI.RepositoriesUI.RepositoryPath.View
{
    using EltaTo.Common.DTO;

    public class ConfigurePathsShower
    {
        /// <summary>
        /// Setters only store values here, and nothing is read until ShowDialog runs, so the
        /// setters may be called in any order or not at all.
        /// </summary>
        string _title = Localization.GetString("globalCaptionConfigurePaths", "Configuration Files’ Location");
        string _groupBoxHeaderMainOuter = Localization.GetString("globalCaptionSelectWhereToStoreConfigurationFiles");
        string _helpUrl = "http://www.vendor-tools.example/help/";
        /// <summary>
        /// This stays in use when SetItemBrowser receives null, because that setter ignores null.
        /// </summary>
        IBrowseForItem _browseForItem = new BrowseForFolder();
        Repository.Repositories.AccessType _accessMode = Repository.Repositories.AccessType.User;
        string _personalPathLabel = Localization.GetString("labelPersonalConfigurations");
        string _companySharedLabel = Localization.GetString("labelSharedCompanyConfigurations");
        string _sharedLabel = Localization.GetString("labelSharedCompanyConfigurations");
        /// <summary>
        /// This is passed unchanged to ConfigurePathsMainViewModel. SetMaxItemsCount applies no
        /// range check, so zero or negative values reach the view model as given.
        /// </summary>
        int _maxItemsCount = 22;
        
        /// <summary>
        ///     TITLE
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetTitle(string title)
        {
            // This becomes the window's Title in ShowDialog. A null or empty value is assigned as
            // it is.
            _title = title;
            return this;
        }

        /// <summary>
        ///     GROUP BOX HEADER
        /// </summary>
        /// <param name="header"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetMainOuterGroupBoxHeader(string header)
        {
            _groupBoxHeaderMainOuter = header;
            return this;
        }

        /// <summary>
        ///     HELP URL
        /// </summary>
        /// <param name="helpUrl"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetHelpUrl(string helpUrl)
        {
            // ConfigurationPathsView swaps in its own default URL only when this is null or
            // whitespace, so passing an empty string keeps the view's default help link.
            _helpUrl = helpUrl;
            return this;
        }

        /// <summary>
        ///     ICON
        /// </summary>
        /// <param name="icon"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetIcon(ImageSource icon)
        {
            // ShowDialog assigns the icon only when it is non-null, so null leaves the window's
            // own icon in place.
            _icon = icon;
            return this;
        }

        /// <summary>
        ///     REPOSITORY FULL PATH
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetRepositoryFullPath(string path)
        {
            // This path and the directory and initial paths below are read only when no repository
            // was given to SetRepository.
            _repositoryFullPath = path;
            return this;
        }

        /// <summary>
        ///     REPOSITORY DIRECTORY
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetRepositoryDirectory(string path)
        {
            _repositoryDirectory = path;
            return this;
        }

        /// <summary>
        ///     INITIAL PERSONAL PATH
        /// </summary>
        /// <param name="initialPersonalPath"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetInitialPersonalPath(string initialPersonalPath)
        {
            _initialPersonalPath = initialPersonalPath;
            return this;
        }

        /// <summary>
        ///     INITIAL COMPANY PATH
        /// </summary>
        /// <param name="initialCompanyPath"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetInitialCompanyPath(string initialCompanyPath)
        {
            _initialCompanyPath = initialCompanyPath;
            return this;
        }

        /// <summary>
        ///     COLLAPSED PERSONAL PATH
        /// </summary>
        /// <returns></returns>
        public ConfigurePathsShower SetCollapsedPersonalPath()
        {
            // This is a one-way switch, because no setter clears it. It is passed to the view
            // model as its collapse flag.
            _collapsedPersonalPath = true;
            return this;
        }

        /// <summary>
        ///     ITEM BROWSER
        /// </summary>
        /// <param name="itemBrowser"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetItemBrowser(IBrowseForItem itemBrowser)
        {
            // Null is skipped, so _browseForItem never becomes null and keeps the default folder
            // browser.
            if(itemBrowser != null)
            {
                _browseForItem = itemBrowser;
            }
            
            return this;
        }

        /// <summary>
        ///     ACCESS
        /// </summary>
        /// <param name="accessMode"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetAccessMode(Repository.Repositories.AccessType accessMode)
        {
            // CreateDockSettingsProvider applies this to whichever repository it returns,
            // including one supplied by SetRepository.
            _accessMode = accessMode;
            return this;
        }

        /// <summary>
        ///     ITEM LABEL
        /// </summary>
        /// <param name="personalItemLabel"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetPersonalPathItemLabel(string personalItemLabel)
        {
            _personalPathLabel = personalItemLabel;
            return this;
        }

        /// <summary>
        ///     ITEM LABEL
        /// </summary>
        /// <param name="companyItemLabel"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetCompanyPathItemLabel(string companyItemLabel)
        {
            _companySharedLabel = companyItemLabel;
            return this;
        }  
        
        /// <summary>
        ///     ITEM LABEL
        /// </summary>
        /// <param name="sharedItemLabel"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetSharedPathItemLabel(string sharedItemLabel)
        {
            _sharedLabel = sharedItemLabel;
            return this;
        }

        /// <summary>
        ///     MAX ITEMS COUNT
        /// </summary>
        /// <param name="count"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetMaxItemsCount(int count)
        {
            _maxItemsCount = count;
            return this;
        }

        /// <summary>
        ///     REPOSITORY
        /// </summary>
        /// <param name="repository"></param>
        /// <returns></returns>
        public ConfigurePathsShower SetRepository(IRepository<ConfigPaths> repository)
        {
            // Once this is set, CreateDockSettingsProvider builds nothing, and the four path
            // setters have no effect.
            _ropository = repository;
            return this;
        }




        /// <summary>
        ///     BUILDER PATTERN
        /// </summary>
        /// <returns></returns>
        public bool ShowDialog()
        {
            // This stays false unless the window closes with a true dialog result.
            var result = false;
            
            try
            {
                // The repository is built first so that its access mode is already set when the
                // view model receives it.
                var repository = CreateDockSettingsProvider();

                // The view model receives the builder itself, carrying the browser and the
                // personal, company and shared labels. It does not receive finished items.
                var viewModelBuilder = PathViewModelFactory.Create()
                    .SetItemBrowser(_browseForItem)
                    .SetPersonalPathItemLabel(_personalPathLabel)
                    .SetCompanyPathItemLabel(_companySharedLabel)
                    .SetSharedPathItemLabel(_sharedLabel);

                var vm = new ConfigurePathsMainViewModel(repository, viewModelBuilder, _maxItemsCount, _collapsedPersonalPath);

                var view = new ConfigurationPathsView(vm, _helpUrl) { Title = _title };

                // labelHeader comes from the view's markup. It exists here because the view's
                // constructor calls InitializeComponent.
                view.labelHeader.Content = _groupBoxHeaderMainOuter;

                if (_icon != null)
                {
                    view.Icon = _icon;
                }

                // ShowDialog returns a nullable bool, so comparing with true maps both null and
                // false to false.
                result = view.ShowDialog() == true;
            }
            catch
            {
                // ignored
            }

            // Any exception while building or showing the window is swallowed above. The caller
            // therefore gets false whether the user cancelled or construction failed.
            return result;
        }

        public IRepository<ConfigPaths> CreateDockSettingsProvider()
        {
            // The ?? operator prefers the supplied repository. Otherwise a controller is fed the
            // full path, the directory and the initial personal and company paths, and
            // ConstructRepository(false) builds the repository.
            var ropository = _ropository ?? ConfigurePathsController.Create().SetFullPath(_repositoryFullPath)
                .SetDirectoryPath(_repositoryDirectory)
                .SetInitialPersonalPath(_initialPersonalPath)
                .SetInitialCompanyPath(_initialCompanyPath)
                .ConstructRepository(false);

            // This changes the repository object itself, so a caller-supplied repository keeps the
            // new access mode after the dialog closes.
            ropository.SetAccessMode(_accessMode);

            return ropository;
        }

        private ImageSource _icon;
        /// <summary>
        /// This stays null until SetRepository is called.
        /// </summary>
        IRepository<ConfigPaths> _ropository = null;
        string _repositoryFullPath;
        string _repositoryDirectory;
        string _initialPersonalPath;
        string _initialCompanyPath;
        bool _collapsedPersonalPath;
    }
}
