/*
 * Stores up to four Revit template project paths, one main and three shared, and saves them as XML
 * under ConfigFileName in the application data folder. GetSettings loads the saved file or falls
 * back to a fresh instance, which for generic models is seeded with a library template, and then
 * sets the localized titles. ShowConfiguration binds these settings to a
 * ConfigureTemplateFilePaths dialog and saves them on OK. An optional validator set with
 * SetPathValidator gates both Browse and Persist, and GetTemplateFile decides which path counts.
 */
#region Namespaces
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EltaTo.Utilities;
using EltaTo.Utilities.RevitVersionSpecific;
using System.Windows.Input;
using EltaTo.Wpf.Extensions.Base;
using System.Xml.Serialization;
using Ac.Mui;

#endregion

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    public class ConfigureRevitTemplateFilesConfig
    {
        #region variables
        [XmlIgnore]
        public static string ConfigFileName = "RevitTemplateFilesConfiguration.xml";

        public CopyElementsBetweenProjectOptions CopyOption { get; set; }

        /// <summary>
        /// Each item starts as an empty instance, so titles and validators can be set right after
        /// construction; GetTemplateFile still checks for null because the setters accept it.
        /// </summary>
        private ConfigureRevitTemplateFilesConfigItem _path1 = new ConfigureRevitTemplateFilesConfigItem();
        public ConfigureRevitTemplateFilesConfigItem Path1 { get { return _path1; } set { _path1 = value; } }

        private ConfigureRevitTemplateFilesConfigItem _path2 = new ConfigureRevitTemplateFilesConfigItem();
        public ConfigureRevitTemplateFilesConfigItem Path2 { get { return _path2; } set { _path2 = value; } }

        private ConfigureRevitTemplateFilesConfigItem _path3 = new ConfigureRevitTemplateFilesConfigItem();
        public ConfigureRevitTemplateFilesConfigItem Path3 { get { return _path3; } set { _path3 = value; } }

        private ConfigureRevitTemplateFilesConfigItem _path4 = new ConfigureRevitTemplateFilesConfigItem();
        public ConfigureRevitTemplateFilesConfigItem Path4 { get { return _path4; } set { _path4 = value; } }

        private ICommand _save;
        [XmlIgnore]
        public ICommand Save
        {
            get
            {
                if (_save == null)
                {
                    // Created on first read and cached; the command can always execute and only
                    // calls Persist.
                    _save = new RelayCommandWithRS(param => Persist(), param => true);
                }

                return _save;
            }
            set { _save = value; }
        }
        [XmlIgnore]
        public ICommand Import { get; set; }

        [XmlIgnore]
        public string Title { get; set; }

        /// <summary>
        /// Null until SetPathValidator is called.
        /// </summary>
        private Func<string, bool> _validator;
        #endregion

        #region constructors

        public void Persist()
        {
            // Every exception from the validator, folder creation or serialization is swallowed,
            // so a failed save leaves no trace for the caller.
            try
            {
                // With no validator the null-conditional yields null, which is not equal to false,
                // so saving goes ahead; only an explicit false for the first selected path stops
                // it.
                if (_validator?.Invoke(this.GetTemplateFile()) == false)
                {
                    return;
                }

                string fullPath = AppDomainUtils.ApplicationData.GetApplicationDataAndToolFolder();

                if (!Directory.Exists(fullPath))
                {
                    Directory.CreateDirectory(fullPath);
                }

                AppDomainUtils.ApplicationData.SerializeXml(this, ConfigFileName);
            }
            catch
            {
            }
        }

        public ConfigureRevitTemplateFilesConfig()
        {
        }

        public static ConfigureRevitTemplateFilesConfig GetSettings(bool isSmartAssemblies)
        {
            // Starting from a fresh instance means that if loading throws, the method still
            // returns usable defaults.
            var settings = new ConfigureRevitTemplateFilesConfig();
            try
            {
                settings = AppDomainUtils.ApplicationData.DeserializeXml(typeof(ConfigureRevitTemplateFilesConfig), ConfigFileName) as ConfigureRevitTemplateFilesConfig;
                if (settings == null)
                {
                    settings = new ConfigureRevitTemplateFilesConfig();
                    // we add the library template by default, only for generic models
                    if (!isSmartAssemblies)
                    {
                        // For generic models without a saved file, the first .rvt in the component
                        // library's Templates folder becomes the selected main path. If that
                        // folder is missing, the enumeration throws and the catch keeps the fresh
                        // instance with all paths empty.
                        var path = Path.Combine(
                        AppDomainUtils.ConfigAppDomain.GetComponentLibaryPathToMetricOrImperial(), "Templates");
                        var files = Directory.EnumerateFiles(path, "*.rvt", SearchOption.TopDirectoryOnly);
                        if (files.Any())
                        {
                            // Only the top directory is searched and no sorting is applied, so
                            // which file is taken depends on the order the file system returns.
                            string file = files.FirstOrDefault();
                            settings.Path1.IsSelected = true;
                            settings.Path1.FullPath = file;
                        }
                    }
                }
            }
            catch
            {
            }

            // Titles are set here after every load, including a failed one.
            settings.Init(isSmartAssemblies);

            return settings;
        }

        /// <summary>
        /// Shows the template project paths of the generic models for editing; OK saves them.
        /// </summary>
        public static Autodesk.Revit.UI.Result ShowConfiguration(string helpUrl)
        {
            // No validator is set here, so Persist saves whatever the dialog left in the items.
            var settings = GetSettings(false);
            var window = new ConfigureTemplateFilePaths(helpUrl) { DataContext = settings };
            // Edits made through bindings live only in this in-memory object, so Cancel discards
            // them simply by not saving.
            if (window.ShowDialog() != true)
            {
                return Autodesk.Revit.UI.Result.Cancelled;
            }

            // Succeeded is returned once OK was pressed, whether or not Persist, which swallows
            // its errors, actually wrote the file.
            settings.Persist();
            return Autodesk.Revit.UI.Result.Succeeded;
        }

        /// <summary>
        /// gets the path to the first existing template file
        /// </summary>
        /// <returns></returns>
        public static string GetTemplateFileIfExists()
        {
            try
            {
                var settings = GetSettings(false);
                if (settings != null)
                {
                    var path = settings.GetTemplateFile();
                    // A selected path that is blank or points to a missing file gives an empty
                    // string; the method does not fall through to the next selected path.
                    if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                    {
                        return path;
                    }
                }
            }
            catch
            {
            }

            return string.Empty;
        }
        /// <summary>
        /// gets the path of the first selected template file
        /// </summary>
        /// <returns></returns>
        private string GetTemplateFile()
        {
            // Items are checked in order and the first selected one wins, even if its path is
            // empty. For example, with Path1 unselected, Path2 selected with "" and Path3 selected
            // with a file, the result is "".
            if (Path1 != null && Path1.IsSelected) 
                return Path1.FullPath;

            if (Path2 != null && Path2.IsSelected)
                return Path2.FullPath;

            if (Path3 != null && Path3.IsSelected)
                return Path3.FullPath;

            if (Path4 != null && Path4.IsSelected)
                return Path4.FullPath;

            return string.Empty;
        }

        #endregion

        private void Init(bool isSmartAssemblies)
        {
            this.SetTitles(isSmartAssemblies);
        }

        private void SetTitles(bool isSmartAssemblies)
        {
            try
            {
                if (isSmartAssemblies)
                {
                    Title = Localization.GetString("globalCaptionSelectSATemplateProject");
                }
                else
                {
                    Title = Localization.GetString("globalCaptionSelectTemplateProject");
                }

                // Path1 gets the main template caption, and Path2 to Path4 share one caption with
                // the suffixes I, II and III. Generic models swap both captions for their own
                // keys.
                string smartAssemblyProjectTitle = Localization.GetString("globalCaptionTemplateFile");
                string sharedProjectTitle = Localization.GetString("globalCaptionSharedTemplateFile");

                // For generic model we can update the labels' names
                if (!isSmartAssemblies)
                {
                    smartAssemblyProjectTitle = Localization.GetString("globalCaptionTemplateFileGeneric");
                    sharedProjectTitle = Localization.GetString("globalCaptionSharedTemplateFileGeneric");
                }

                Path1.Title = smartAssemblyProjectTitle;
                Path2.Title = sharedProjectTitle + " I";
                Path3.Title = sharedProjectTitle + " II";
                Path4.Title = sharedProjectTitle + " III";
            }
            catch
            { 
            }
        }
        /// <summary>
        /// The same validator serves the save check here and is handed to every item for its Browse
        /// command.
        /// </summary>
        public void SetPathValidator(Func<string, bool> validator)
        {
            _validator = validator;
            Path1.SetPathValidator(validator);
            Path2.SetPathValidator(validator);
            Path3.SetPathValidator(validator);
            Path4.SetPathValidator(validator);
        }
    }

    public class ConfigureRevitTemplateFilesConfigItem : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private string _fullPath = "";
        /// <summary>
        /// Only FullPath raises PropertyChanged, so a path set by Browse appears in the bound UI,
        /// while changing IsSelected from code sends no notification.
        /// </summary>
        public string FullPath { get { return _fullPath; } set { _fullPath = value; OnPropertyChanged("FullPath"); } }

        public bool IsSelected { get; set; }

        private Func<string, bool> _validator;
        [XmlIgnore]
        public string Title { get; set; }


        private ICommand _browse;
        [XmlIgnore]
        public ICommand Browse
        {
            get
            {
                if (_browse == null)
                {
                    _browse = new RelayCommandWithRS(param => BrowseForFile(), param => true);
                }

                return _browse;
            }
            set { _browse = value; }
        }

        private void BrowseForFile()
        {
            try
            {
                string pathToFile = RevitFileBrowser.BrowseForFile(this.FullPath);
                // Null means the dialog was cancelled or failed, so FullPath stays unchanged; a
                // path the validator rejects is also dropped.
                if (pathToFile != null)
                {
                    if (_validator != null)
                    {
                        if (_validator.Invoke(pathToFile))
                            FullPath = pathToFile;
                    }
                    else
                    {
                        FullPath = pathToFile;
                    }
                }
            }
            catch
            { 
            
            }
        }

        protected void OnPropertyChanged(string name)
        {
            var handler = this.PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        public void SetPathValidator(Func<string, bool> validator)
        {
            _validator = validator;
        }
    }

    /// <summary>
    /// Wraps a WinForms OpenFileDialog limited to .rvt files and returns the chosen path, or null
    /// on cancel or on any error.
    /// </summary>
    public static class RevitFileBrowser
    {

        public static string BrowseForFile(string fullPathToFile)
        {
            try
            {
                OpenFileDialog chooser = new OpenFileDialog();
                chooser.Filter = "Revit files |*.rvt";
                try
                {
                    // Preselects the folder and name of the current path; if the path cannot be
                    // split, the inner catch leaves the dialog at its defaults.
                    chooser.InitialDirectory = Path.GetDirectoryName(fullPathToFile);
                    chooser.FileName = Path.GetFileName(fullPathToFile);
                }
                catch
                {
                }

                if (chooser.ShowDialog() == DialogResult.OK)
                {
                    return chooser.FileName;
                }
            }
            catch
            {                
            }

            return null;
        }

    }
}
