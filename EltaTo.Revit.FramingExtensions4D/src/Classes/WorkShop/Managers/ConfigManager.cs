/*
 * Binds the configuration combo box of MainWindow to an AssemblyViewConfigRepository and keeps the
 * list, the selection and the Delete menu state in step. The combo box's save, save-as, rename,
 * delete and selection events all route through this class. One constructor loads every stored
 * configuration and preselects the named one or the repository default. Another shows a single
 * configuration instance, and Save then writes it onto its element. File edits write XML into the
 * workshop configuration folder, then Reload re-reads the repository, rebuilds the list and
 * reselects _defaultConfigName. Most handlers swallow exceptions, so failures leave the list as it
 * was.
 */
using EltaTo.Utilities.AppDomainUtils;
using Autodesk.Revit.UI;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.CommonControls.UI.MessageBoxEx;
using EltaTo.Repository.Common;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.ExtendedData;
using EltaTo.Revit.FramingExtensions4D.Classes.XmlConfigurations;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Wpf.Extensions;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Xml.Serialization;
using Window = System.Windows.Window;


namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    public class ConfigManager
    {
        /// <summary>
        /// Set only by the constructors that take a form; the document-only constructor leaves it
        /// null.
        /// </summary>
        AssemblyViewConfigRepository _repository;
        protected MainWindow _form;
        Document _doc;
        /// <summary>
        /// Set to true by save, save-as, rename and delete; nothing in this class resets it.
        /// </summary>
        public bool IsAnySavedChangesInSession = false;
        /// <summary>
        /// When not null, btSave_Click writes to the element instead of to a file.
        /// </summary>
        protected AssemblyViewInstanceConfig _configurationInstance;
        /// <summary>
        /// When true, save and save-as first require IsAllItemsUniquelyComparable to pass; if it
        /// fails nothing is written and no message is shown.
        /// </summary>
        public bool IsSmartAssemblies { get; set; }


        /// <summary>
        /// Gets the folder path for AssemblyViews configurations
        /// </summary>
        string _path = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();

        /// <summary>
        /// Name that Reload tries to select again; the constructors take it from the repository
        /// default info, and save-as and rename replace it with the new name.
        /// </summary>
        string _defaultConfigName = "";

        /// <summary>
        /// Assigned by RefreshControls to every configuration item whose own CropSettingsViews list
        /// is empty.
        /// </summary>
        public List<CropSettingsView> CropSettingsViews { get; set; } = new List<CropSettingsView>();

        /// <summary>
        /// InitializeConfigManager returns at once for a null form, so this leaves Doc, the form
        /// and the repository unset; GetCurentConfig then returns DefaultDefaultWorkShopmanager.
        /// </summary>
        public ConfigManager(Document doc)
        {
            InitializeConfigManager(null, doc);

        }

        public ConfigManager(MainWindow form, Document doc, string currentConfigurationName)
        {
            InitializeConfigManager(form, doc);
            _repository = AssemblyViewConfigRepository.GetRepository(doc);
            // This list becomes the combo box source, so adding to it below shows a new blank
            // DefaultWorkShopmanager when the repository holds no configurations.
            var configs = _repository.GetConfigBaseInfo(doc);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;


            if (!_repository.Configurations.Any()  && _form != null)
            {

                DefaultWorkShopmanager manager = new DefaultWorkShopmanager(doc);
                configs.Add(manager);
            }

            // The repository default is the starting choice; a given name that matches replaces it
            // below.
            var currentItem = _repository.GetDefaultConfig();

            if (!string.IsNullOrWhiteSpace(currentConfigurationName))
            {
                try
                {
                    // First throws when no configuration has that name, and the empty catch keeps
                    // the default, so an unknown name is ignored.
                    var currentConfig = _repository.Configurations.First(x => x.Item.ConfigurationName == currentConfigurationName);
                    if (currentConfig != null)
                        currentItem = currentConfig;
                }
                catch
                {

                }
            }


            if (_form != null)
            {
                _form.cbConfigsA.ItemsSource = configs;
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                if (currentItem != null && currentItem.Item != null)
                {
                    // Repository entries wrap their manager in Item, and that wrapped object is
                    // what gets selected in the list.
                    _form.cbConfigsA.SelectedItem = currentItem.Item;
                }

                // With exactly one entry it is selected even when nothing matched above, so a lone
                // configuration or the blank one is always shown.
                if (_form.cbConfigsA.Items != null && _form.cbConfigsA.Items.Count == 1)
                {
                    form.cbConfigsA.SelectedIndex = 0;
                }
                RefreshControls();
            }




        }

        /// <summary>
        /// The combo box lists only the instance's configuration, and Save writes to the instance's
        /// element instead of to a file.
        /// </summary>
        public ConfigManager(MainWindow form, Document doc, AssemblyViewInstanceConfig configurationInstance)
        {
            InitializeConfigManager(form, doc);
            // Builds a repository from the folder, the document and the instance instead of
            // calling GetRepository.
            _repository = new AssemblyViewConfigRepository(_path, doc, configurationInstance);
            _defaultConfigName = _repository.DefaultConfigInfo.ConfigurationName;


            if (_form != null)
            {
                _form.cbConfigsA.ItemsSource = new List<DefaultWorkShopmanager>() { configurationInstance.Configuration };
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                if (configurationInstance != null && configurationInstance.Configuration != null)
                {
                    _form.cbConfigsA.SelectedItem = configurationInstance.Configuration;
                }

                if (_form.cbConfigsA.Items != null && _form.cbConfigsA.Items.Count == 1)
                {
                    form.cbConfigsA.SelectedIndex = 0;
                }
                RefreshControls();
            }

            // Assigned last; btSave_Click routes to PersistToElement only once this is set.
            _configurationInstance = configurationInstance;
        }

        private void InitializeConfigManager(MainWindow form, Document doc)
        {
            // Without a form no state is stored, not even the document, and no handlers are
            // attached.
            if (form == null) return;

            _form = form;
            Doc = doc;

            // One list per manager, shared by reference with every item that receives it in
            // RefreshControls.
            CropSettingsViews = Utils.GetViewsForCropSettings(doc);

            form.SaveAsMenuItem.Click += new RoutedEventHandler(btSaveAsA_Click);
            form.DeleteMenuItem.Click += new RoutedEventHandler(btDelete_Click);
            form.RenameMenuItem.Click += new RoutedEventHandler(btRename_Click);

            form.btSaveA.Click += new RoutedEventHandler(btSave_Click);

            form.cbConfigsA.SelectionChanged += new System.Windows.Controls.SelectionChangedEventHandler(ComboBox_SelectionChanged);
        }

        [XmlIgnore()]
        public Document Doc
        {
            get
            {
                return _doc;
            }
            set
            {
                _doc = value;
            }
        }










        /// <summary>
        /// Proposes the current name plus " 2", so "Beams" offers "Beams 2". It refuses invalid
        /// file names and the literal "Select Configuration", asks before overwriting an existing
        /// name, writes the copy, gives it a new identity, then reloads with the copy selected.
        /// </summary>
        public void btSaveAsA_Click(object sender, RoutedEventArgs e)
        {
            try
            {

                string name = null;
                if (_form.cbConfigsA.SelectedItem is DefaultWorkShopmanager wItem)
                {
                    bool isOkForSmartAssemblyConfigSave = true;
                    if (IsSmartAssemblies)
                    {
                        // The check runs against the current name, before a new name is chosen.
                        isOkForSmartAssemblyConfigSave = wItem.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, wItem.ConfigurationName);
                    }



                    if (isOkForSmartAssemblyConfigSave)
                    {
                        var gv = new GetValue { Title = _form.SaveAsMenuItem.Content.ToString() };
                        gv.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");

                        if (name != "Select Configuration")
                        {
                            gv.tbValue.Text = wItem.ConfigurationName + " 2";
                        }
                        else
                        {
                            gv.tbValue.Text = "Framing Configuration";
                        }
                        gv.Owner = _form;
                        gv.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                        var res = gv.ShowDialog();
                        if (res.HasValue && res.Value)
                        {
                            name = gv.tbValue.Text;
                            if (FileNameUtils.IsFileNameValid(name, true) && name != "Select Configuration")
                            {
                                var configurationInRepositoryWithSameName = _repository.GetConfiguration(name);
                                if (configurationInRepositoryWithSameName != null)
                                {
                                    var pickResult = MessageBoxZaltezaUtils.PickIfToAllowToOverwriteFile(name);
                                    if (pickResult == false)
                                        return;
                                }

                                // The file is written under the new name while the object still
                                // holds the old name, GUID and predefined flag; the read-back
                                // below corrects them in the file.
                                if (!wItem.Persist(name))
                                {
                                    System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                                    return;
                                }
                                IsAnySavedChangesInSession = true;

                                // Reads the copy back, sets its name, clears the predefined flag,
                                // gives it a new GUID and writes it again to the same file, so it
                                // no longer shares identity with its source.
                                var m = WorkShopmanagerBase.Get(name);
                                if (m != null)
                                {
                                    m.ConfigurationName = name;
                                    m.IsPedefinedConfig = false;
                                    m.GUID = Guid.NewGuid().ToString();
                                    m.Persist();
                                }



                                // Makes Reload select the new copy.
                                _defaultConfigName = name;
                                Reload();
                            }
                        }
                    }
                }
            }
            catch { }

        }

        /// <summary>
        /// Removes the selected configuration's XML file from the general folder and reloads;
        /// RefreshControls disables this menu for predefined configurations.
        /// </summary>
        public void btDelete_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (_form.cbConfigsA.SelectedItem is DefaultWorkShopmanager wItem)
                {
                    IsAnySavedChangesInSession = true;
                    DeleteFile(wItem.ConfigurationName);
                    Reload();
                }
            }
            catch { }
        }


        /// <summary>
        /// Rename writes the new file before deleting the old one; if the write fails the
        /// configuration keeps its old name and file.
        /// </summary>
        private void btRename_Click(object sender, RoutedEventArgs e)
        {
            DefaultWorkShopmanager configToRename = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;

            if (configToRename != null)
            {
                string name = null;


                var gv = new GetValue();
                gv.Title = _form.RenameMenuItem.Content.ToString();
                gv.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                gv.tbValue.Text = configToRename.ConfigurationName + " 2";
                gv.Owner = _form;
                gv.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                // Every name in the repository is passed as reserved, including the
                // configuration's current name.
                gv.ReservedNames = _repository.Configurations.Select(x => x.Item.ConfigurationName).ToList();
                var res = gv.ShowDialog();
                if (res.HasValue && res.Value)
                {
                    name = gv.tbValue.Text;
                    if (FileNameUtils.IsFileNameValid(name, true))
                    {
                        IsAnySavedChangesInSession = true;
                        string oldName = configToRename.ConfigurationName;
                        // The name is changed on the object first so that Persist writes to the
                        // new file.
                        configToRename.ConfigurationName = name;
                        if (!configToRename.Persist())
                        {
                            configToRename.ConfigurationName = oldName;
                            return;
                        }
                        // The comparison ignores case because Windows file names do; renaming
                        // "Beams" to "BEAMS" writes the same file, and deleting the old name would
                        // remove it.
                        if (!string.Equals(oldName, name, StringComparison.OrdinalIgnoreCase))
                        {
                            DeleteFile(oldName);
                        }

                        _defaultConfigName = name;

                        Reload();
                    }
                }
            }
        }

        /// <summary>
        /// Chooses the target by whether a configuration instance was given to the constructor.
        /// </summary>
        public void btSave_Click(object sender, RoutedEventArgs e)
        {
            if (_configurationInstance == null)
            {
                PersistToFile();
            }
            else
            {
                PersistToElement(_configurationInstance);
            }
        }

        /// <summary>
        /// Writes the instance onto its element through AssemblyInfo.PersistAsInstance; unlike the
        /// file path, exceptions here are not caught.
        /// </summary>
        private void PersistToElement(AssemblyViewInstanceConfig configurationInstance)
        {
            AssemblyInfo.PersistAsInstance(configurationInstance.Element, configurationInstance);
        }

        /// <summary>
        /// Overwrites the selected configuration's file under its own name, with the same
        /// smart-assembly check as save-as; it does not reload the list.
        /// </summary>
        private void PersistToFile()
        {
            try
            {
                if (_form.cbConfigsA.SelectedItem is DefaultWorkShopmanager wItem)
                {
                    bool isOkForSmartAssemblyConfigSave = true;

                    if (IsSmartAssemblies)
                    {
                        isOkForSmartAssemblyConfigSave = wItem.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, wItem.ConfigurationName);
                    }

                    if (isOkForSmartAssemblyConfigSave)
                    {
                        if (!wItem.Persist())
                        {
                            System.Windows.MessageBox.Show(Ac.Mui.Localization.GetString("messageConfigurationNotSaved", "The configuration could not be saved."));
                            return;
                        }
                        IsAnySavedChangesInSession = true;
                    }

                }
            }
            catch { }

        }

        public void cb()
        {
        }

        /// <summary>
        /// Re-reads the repository and rebuilds the list, adding a blank entry named "-- Select
        /// Configuration --" when it is empty. It selects _defaultConfigName by name and falls back
        /// to the first entry when no name matches; with a blank name nothing here selects an
        /// entry.
        /// </summary>
        public void Reload()
        {
            try
            {
                _repository.ReLoad();
                var configs = _repository.GetConfigBaseInfo(Doc);

                if (!_repository.Configurations.Any())
                {
                    DefaultWorkShopmanager defaultWorkShopmanager = new DefaultWorkShopmanager(Doc);
                    defaultWorkShopmanager.ConfigurationName = "-- Select Configuration --";
                    configs.Add(defaultWorkShopmanager);
                }
                _form.cbConfigsA.ItemsSource = configs;
                _form.cbConfigsA.DisplayMemberPath = "ConfigurationName";

                try
                {
                    if (!string.IsNullOrWhiteSpace(_defaultConfigName))
                    {
                        // Matched by name, not by reference, against the newly built list.
                        var currentItem = configs.Find(x => x.ConfigurationName == _defaultConfigName);
                        if (currentItem != null)
                        {
                            _form.cbConfigsA.SelectedItem = currentItem;
                        }
                        else if (_form.cbConfigsA.Items.Count > 0)
                        {
                            _form.cbConfigsA.SelectedIndex = 0;
                        }
                    }
                }
                catch { }


                RefreshControls();
            }
            catch { }
        }

        /// <summary>
        /// Fills empty crop-view lists on the selected configuration's items. Delete is disabled
        /// only for a predefined configuration and enabled otherwise, including when nothing is
        /// selected.
        /// </summary>
        public void RefreshControls()
        {
            try
            {
                var currentConfig = _form.cbConfigsA.SelectedItem as DefaultWorkShopmanager;
                if(currentConfig != null)
                    currentConfig.AssemblyViewsConfig.AssemblyViewConfigItems.ForEach(x =>
                {
                    if (x.CropSettingsViews.Count == 0)
                    {
                        x.CropSettingsViews = CropSettingsViews;
                    }
                });


                if (currentConfig != null && currentConfig.IsPedefinedConfig)
                {
                    _form.DeleteMenuItem.IsEnabled = false;
                }
                else
                {
                    _form.DeleteMenuItem.IsEnabled = true;
                }
            }
            catch { }

        }

        /// <summary>
        /// The path is the general folder plus fileName plus ".xml"; a failed delete is swallowed.
        /// </summary>
        public void DeleteFile(string fileName)
        {
            try
            {
                var path = Path.Combine(_path, fileName) + ".xml";
                ApplicationData.DeleteFileByFullPath(path);
            }
            catch { }

        }

        /// <summary>
        /// Returned by GetCurentConfig when there is no form; it is null unless a caller sets it.
        /// </summary>
        public IWorkShopmanager DefaultDefaultWorkShopmanager
        {
            get;
            set;
        }

        /// <summary>
        /// Order: with no form it returns the property above; otherwise it returns the selected
        /// DefaultWorkShopmanager; otherwise, including after an exception, it returns a new
        /// DefaultWorkShopmanager for Doc.
        /// </summary>
        public IWorkShopmanager GetCurentConfig()
        {
            try
            {
                if (_form == null) return DefaultDefaultWorkShopmanager;

                if (_form.cbConfigsA.SelectedItem is DefaultWorkShopmanager wItem)
                {
                    return wItem;
                }
            }
            catch { }

            return new DefaultWorkShopmanager(Doc) ;
        }





        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            try
            {
                // Controls are refreshed only when PreviewAssemblyConfig returns true.
                if (_form.PreviewAssemblyConfig())
                {
                    RefreshControls();
                }
            }
            catch { }

        }

        /// <summary>
        /// Stores the current configuration's name in DefaultConfigInfo, the same info the
        /// constructors read _defaultConfigName from, and writes it.
        /// </summary>
        public void PersistDefault()
        {
            try
            {
                _repository.DefaultConfigInfo.ConfigurationName = GetCurentConfig().ConfigurationName;
                _repository.DefaultConfigInfo.Persist();
            }
            catch { }
        }

    }
}
