/*
 * Edits the ordered list of assembly view entries in the current workshop drawing configuration
 * for a WPF window, through lazily built commands that add, duplicate, delete, reorder and edit
 * dimensioning or tagging. Each command gets the live list from GetCurentConfig cast to
 * DefaultWorkShopmanager, changes it in place, then calls RefreshAssemblyViews. That call
 * republishes CurrentConfig and a fresh ASSEMBLY_VIEWS collection through PropertyChanged, so
 * bound controls see the change. A new entry first goes through InitNewItemBeforeAdd, which
 * borrows the document and template catalogs from the list's first entry, and then through
 * OnNewItemAdded, which wires change tracking. Most operations swallow exceptions, so a failure
 * leaves the list in whatever state it reached.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartTags;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.VM;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensioningConfig;
using EltaTo.Utilities.SerializationUtils;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.WorkshopDrawings;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.Managers
{
    /// <summary>
    /// Adds WPF command and change-notification plumbing to ConfigManager; the list it edits is
    /// owned by the configuration returned from GetCurentConfig, not by this class.
    /// </summary>
    public class ConfigManagerWithCommands : ConfigManager, System.ComponentModel.INotifyPropertyChanged
    {
        public string CurrentConfigFullPath { get => _currentConfigFullPath; set => _currentConfigFullPath = value; }
        public string CurrentTemplateProjectFullPath { get => _currentTemplateProjectFullPath; set => _currentTemplateProjectFullPath = value; }

        /// <summary>
        /// C# runs these field initializers before the base constructor, so each instance reads
        /// both paths from global settings once, at creation.
        /// </summary>
        public string _currentConfigFullPath = GLOBAL_PARAMETERS.GetWorkshopDrawingConfigurationPath();
        public string _currentTemplateProjectFullPath = ConfigureRevitTemplateFilesConfig.GetTemplateFileIfExists();

        /// <summary>
        /// Column visibility and dynamic update settings are loaded once per instance; their
        /// setters only replace the reference and raise no notification.
        /// </summary>
        private SmartAssembliesWindowColumnVisibility _columnVisibility = SmartAssembliesWindowColumnVisibility.GetColumnVisibility();
        private AssembliesDynamicUpateSettings _dynamicUpateSettings = AssembliesDynamicUpateSettings.Get();

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Set by the host window, and ShowEditDimensioning does nothing while it is null. It is
        /// always called with false, plus either a Tuple of copied configurations and a start index
        /// or a template name string; only a true result counts as acceptance.
        /// </summary>
        public Func<bool, object, bool?> ShowDimensionigWindow;

        private ObservableCollection<AssemblyViewConfigItem> _ASSEMBLY_VIEWS;

        /// <summary>
        /// The setter raises no PropertyChanged; RefreshAssemblyViews raises the notification
        /// itself after assigning.
        /// </summary>
        public ObservableCollection<AssemblyViewConfigItem> ASSEMBLY_VIEWS
        {
            get { return _ASSEMBLY_VIEWS; }
            set { _ASSEMBLY_VIEWS = value; }
        }

        public ConfigManagerWithCommands(MainWindow form, Document doc, string currentConfigurationName)
            : base(form, doc, currentConfigurationName)
        {
        }

        public ConfigManagerWithCommands(MainWindow form, Document doc, AssemblyViewInstanceConfig configurationInstance)
            : base(form, doc, configurationInstance)
        {
        }

        /// <summary>
        /// EditTaggingVisibility reads this action but no notification is raised here, so it must
        /// be set before the window binds or the tagging button stays collapsed.
        /// </summary>
        public void SetShowSTagsAction(Action action)
        {
            _showSTagsAction = action;
        }

        private ICommand _delete;

        /// <summary>
        /// Built on first read; enabled while any entry is selected, and RemoveItem decides whether
        /// anything is actually removed.
        /// </summary>
        public ICommand Delete
        {
            get
            {
                if (_delete == null)
                    _delete = new RelayCommandWithRS(param => this.RemoveItem(), param => this.IsAnySelected(null));
                return _delete;
            }
            set { _delete = value; }
        }

        private ICommand _duplicate;

        /// <summary>
        /// Built on first read and enabled under the same rule as Delete; only the first selected
        /// entry is copied.
        /// </summary>
        public ICommand Duplicate
        {
            get
            {
                if (_duplicate == null)
                    _duplicate = new RelayCommandWithRS(param => this.DuplicateItem(), param => this.IsAnySelected(null));
                return _duplicate;
            }
            set { _duplicate = value; }
        }

        private ICommand _editDimensioning;

        private ICommand _editTagging;
        private Action _showSTagsAction;
        private ICommand _moveDown;

        /// <summary>
        /// Enabled only while some selected entry is not a sheet.
        /// </summary>
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                    _moveDown = new RelayCommandWithRS(param => this.MoveItemDown(), param => this.IsAnySelectedNotSheet(null));
                return _moveDown;
            }
            set { _moveDown = value; }
        }

        private ICommand _moveUp;

        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(param => this.MoveItemUp(), param => this.IsAnySelectedNotSheet(null));
                }
                return _moveUp;
            }
            set { _moveUp = value; }
        }

        private ICommand _new;

        /// <summary>
        /// Always enabled; adds an entry of type Invalid, which AddNewItem turns into a sheet when
        /// the selected entry is a sheet.
        /// </summary>
        public ICommand New
        {
            get
            {
                if (_new == null)
                {
                    _new = new RelayCommandWithRS(param => AddNewItem());
                }
                return _new;
            }
            set { _new = value; }
        }

        private ICommand _newSheet;

        /// <summary>
        /// Forces a sheet entry regardless of which entry is selected.
        /// </summary>
        public ICommand NewSheet
        {
            get
            {
                if (_newSheet == null)
                {
                    _newSheet = new RelayCommandWithRS(param => AddNewItem(RevitAssemblyViewType.Sheet));
                }
                return _newSheet;
            }
            set { _newSheet = value; }
        }

        private ICommand _newSchedule;

        public ICommand NewSchedule
        {
            get
            {
                if (_newSchedule == null)
                {
                    _newSchedule = new RelayCommandWithRS(param => AddNewItem(RevitAssemblyViewType.SingleCategorySchedule));
                }
                return _newSchedule;
            }
            set { _newSchedule = value; }
        }

        /// <summary>
        /// Has no CanExecute predicate; ShowEditDimensioning itself returns early when no window
        /// callback is set.
        /// </summary>
        public ICommand EditDimensioning
        {
            get
            {
                if (_editDimensioning == null)
                    _editDimensioning = new RelayCommandWithRS(param => ShowEditDimensioning());
                return _editDimensioning;
            }
            set { _editDimensioning = value; }
        }

        /// <summary>
        /// Collapsed until SetShowSTagsAction supplies an action; that is the same null check
        /// ShowTagging uses.
        /// </summary>
        public Visibility EditTaggingVisibility
        {
            get
            {
                if (_showSTagsAction == null)
                    return Visibility.Collapsed;
                return Visibility.Visible;
            }
        }

        public ICommand EditTagging
        {
            get
            {
                if (_editTagging == null)
                    _editTagging = new RelayCommandWithRS(param => ShowTagging());
                return _editTagging;
            }
            set { _editTagging = value; }
        }
        /// <summary>
        /// Snapshot of the configuration, refreshed only by RefreshAssemblyViews; commands read
        /// GetCurentConfig directly instead.
        /// </summary>
        private DefaultWorkShopmanager CURRENT_Config;

        public DefaultWorkShopmanager CurrentConfig
        {
            get { return CURRENT_Config; }
            set { CURRENT_Config = value; }
        }

        public AssembliesDynamicUpateSettings DynamicUpateSettings
        {
            get { return _dynamicUpateSettings; }
            set { _dynamicUpateSettings = value; }
        }

        public SmartAssembliesWindowColumnVisibility ColumnVisibility
        {
            get { return _columnVisibility; }
            set { _columnVisibility = value; }
        }

        /// <summary>
        /// Creates an entry of the requested type and inserts it right after the first selected
        /// entry, or appends it when nothing is selected or the selection is last. Template
        /// settings are copied from the selection except when a sheet is selected and no sheet was
        /// requested.
        /// </summary>
        public void AddNewItem(RevitAssemblyViewType viewType = RevitAssemblyViewType.Invalid)
        {
            try
            {
                DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
                // CropSettingsViews is shared from this manager so the new entry offers the same
                // crop choices.
                AssemblyViewConfigItem newItem = new AssemblyViewConfigItem(viewType, true, $"NEW") { CropSettingsViews = CropSettingsViews };
                AssemblyViewConfigItem itemSelected = c?.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                int index = -1;
                try
                {
                    // Example: with 3 entries and the entry at index 1 selected, index becomes 2
                    // and the new entry goes between the old 1 and 2; with index 2 selected, 2+1
                    // equals Count, so index becomes -1 and the entry is appended.
                    if (itemSelected != null)
                    {
                        index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(itemSelected);
                        if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                        {
                            index = -1;
                        }
                        else
                        {
                            index++;
                        }
                    }
                }
                catch
                {
                }

                // A selected sheet forces a sheet entry even for the New command, replacing the
                // plain item built above.
                if (itemSelected is AssemblyViewSheetConfigItem || viewType == RevitAssemblyViewType.Sheet)
                {
                    newItem = new AssemblyViewSheetConfigItem(null, RevitAssemblyViewType.Sheet, true, $"NEW", Doc, null);
                }

                AddNewItem(c, newItem, index);

                if (itemSelected != null)
                {
                    // A non-sheet source copies into either kind of new entry; a sheet source
                    // copies only into an explicitly requested sheet, and otherwise the new sheet
                    // keeps its defaults.
                    if (viewType == RevitAssemblyViewType.Sheet || !(itemSelected is AssemblyViewSheetConfigItem))
                    {
                        this.CopyFromSelected(itemSelected, newItem);
                    }
                }

                // Refresh comes before OnNewItemAdded, so the uniqueness check there runs on a
                // list that is already shown.
                this.RefreshAssemblyViews();
                this.OnNewItemAdded(c, newItem);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Opens the dimensioning dialog in one of two modes. If the configuration instance holds
        /// dimension configurations, the dialog edits copies, and accepting replaces the originals
        /// wholesale. Otherwise the dialog gets the name of the selected entry's template and, on
        /// acceptance, template links are reapplied to every entry.
        /// </summary>
        public void ShowEditDimensioning()
        {
            try
            {
                if (this.ShowDimensionigWindow != null)
                {
                    DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
                    AssemblyViewConfigItem itemSelected = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                    string dimensioningTemplateName = "";
                    int index = -1;
                    // Null-conditional: a missing configuration instance selects the template-name
                    // mode below.
                    List<SmartAssembliesSettingsVM> dimensionConfigs = _configurationInstance?.DimensionConfigurations;
                    if (itemSelected != null)
                    {
                        if (dimensionConfigs != null && dimensionConfigs.Count > 0)
                        {
                            // Looks for the configuration whose GUID matches the selected entry's
                            // dimensioning GUID; FindIndex returns -1 when none matches.
                            index = dimensionConfigs.FindIndex(dc => dc.GUID == itemSelected.DimensioningTemplate.DimensioningGUID.GUID);
                        }
                        else
                        {
                            try
                            {
                                // The name stays empty when the GUID is not found or the lookup
                                // throws, and the dialog then opens with an empty name.
                                var item = itemSelected.DimensioningTemplate.AllTemplates.FirstOrDefault(x => x.GUID == itemSelected.DimensioningTemplate.DimensioningGUID.GUID);
                                if (item != null)
                                {
                                    dimensioningTemplateName = item.Name;
                                }
                            }
                            catch
                            {
                            }
                        }
                    }

                    bool? result;
                    if (dimensionConfigs != null && dimensionConfigs.Count > 0)
                    {
                        // Editing copies means cancelling the dialog leaves the stored
                        // configurations untouched.
                        List<SmartAssembliesSettingsVM> TempConfigsOriginal = CopyDimensioningConfigs();
                        // Clamping opens the dialog on the first configuration when nothing
                        // matched or nothing was selected. It also makes index non-negative, so
                        // the refresh block after this branch only runs in the template-name mode.
                        index = Math.Max(index, 0);
                        result = this.ShowDimensionigWindow(false, new Tuple<List<SmartAssembliesSettingsVM>, int>(TempConfigsOriginal, index));
                        // result.Value throws on a null result; the outer catch then ends the
                        // method without any change.
                        if (result.Value == true)
                        {
                            // Clear then AddRange keeps the same list instance, so other holders
                            // of DimensionConfigurations see the edited copies.
                            _configurationInstance.DimensionConfigurations.Clear();
                            _configurationInstance.DimensionConfigurations.AddRange(TempConfigsOriginal);
                        }
                    }
                    else
                    {
                        result = this.ShowDimensionigWindow(false, dimensioningTemplateName);
                    }
                    // Reached with index -1 only in the template-name mode, because the list mode
                    // clamped the index to at least 0.
                    if (result.HasValue && result.Value == true && index == (-1))
                    {
                        // The dimensioning cache is rebuilt only when the framing dimensioning
                        // system is off; the templates are then reapplied to every entry with the
                        // current document.
                        if (!EltaTo.Revit.FramingExtensions4D.GLOBAL_SETTINGS.UseFramingDimensioningSystem)
                        {
                            SmartAssembliesCache.RefreshDimensioningConfigsCache();
                        }
                        (GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig
                            .SetAllDimensioningAndTaggingTemplates(Doc);
                        this.RefreshAssemblyViews();
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs the tagging action supplied by the host and then reapplies dimensioning and tagging
        /// templates to every entry, whatever the action did.
        /// </summary>
        private void ShowTagging()
        {
            if (_showSTagsAction != null)
            {
                _showSTagsAction.Invoke();
                (GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig
                    .SetAllDimensioningAndTaggingTemplates(Doc);
                this.RefreshAssemblyViews();
            }
        }

        /// <summary>
        /// Returns a parallel list in the same order, so an index into the original points to the
        /// same configuration in the copy.
        /// </summary>
        private List<SmartAssembliesSettingsVM> CopyDimensioningConfigs()
        {
            List<SmartAssembliesSettingsVM> result = new List<SmartAssembliesSettingsVM>();
            foreach (SmartAssembliesSettingsVM dimensionConfig in _configurationInstance.DimensionConfigurations)
            {
                result.Add(dimensionConfig.GetCopy());
            }

            return result;
        }

        public void CanDeleteExcecute2(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Throws inside the try whenever the configuration is not a DefaultWorkShopmanager, and
        /// the catch turns that into false, which disables the command.
        /// </summary>
        public bool IsAnySelected(object command)
        {
            try
            {
                if ((GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Sheets are excluded because MoveUp and MoveDown use this predicate.
        /// </summary>
        public bool IsAnySelectedNotSheet(object command)
        {
            try
            {
                if ((GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.Any(x => x.IsSelected && x.AssemblieViewType != RevitAssemblyViewType.Sheet))
                {
                    return true;
                }
            }
            catch
            {
            }

            return false;
        }

        /// <summary>
        /// Copies the handler to a local before the null check so an unsubscribe in between cannot
        /// cause a null call.
        /// </summary>
        public void OnPropertyChanged(string name)
        {
            var handler = PropertyChanged;
            if (handler != null) handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Returns the refreshed configuration, or null when it is not a DefaultWorkShopmanager or
        /// has no view list.
        /// </summary>
        public DefaultWorkShopmanager RefreshAssemblyViews()
        {
            try
            {
                DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
                this.CurrentConfig = c;
                OnPropertyChanged(nameof(CurrentConfig));

                // Publishing null first makes bound controls drop the old collection, so they
                // rebind even if they compare by reference.
                this.ASSEMBLY_VIEWS = null;
                OnPropertyChanged(nameof(ASSEMBLY_VIEWS));

                // The ObservableCollection copies the list's order, but the entries are the same
                // objects, so edits to an entry reach the configuration while adding to or
                // removing from this collection does not.
                this.ASSEMBLY_VIEWS = new ObservableCollection<AssemblyViewConfigItem>(c.AssemblyViewsConfig.AssemblyViewConfigItems);
                OnPropertyChanged(nameof(ASSEMBLY_VIEWS));

                return c;
            }
            catch
            {
            }

            return null;
        }

        /// <summary>
        /// Deletes all selected entries, except when every selected entry is a sheet and only one
        /// sheet exists. That single sheet is kept. Nothing is deleted when every entry is selected,
        /// so the list never becomes empty.
        /// </summary>
        public void RemoveItem()
        {
            try
            {
                bool allowToDelete = true;
                try
                {
                    // All on an empty selection is true, so with nothing selected this check still
                    // runs, though RemoveAll would then remove nothing. The guard applies only
                    // when the selection contains sheets alone; a mixed selection skips it.
                    if ((GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(x => x.IsSelected).All(y => y.AssemblieViewType == RevitAssemblyViewType.Sheet))
                    {
                        if ((GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.FindAll(x => x.AssemblieViewType == RevitAssemblyViewType.Sheet).Count == 1)
                        {
                            allowToDelete = false;
                        }
                    }

                    // Keeps at least one entry in the list, which InitNewItemBeforeAdd relies on
                    // when it reads First().
                    if ((GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.All(x => x.IsSelected))
                    {
                        allowToDelete = false;
                    }
                }
                catch
                {
                }

                // If the checks above threw, allowToDelete stays true and removal is still tried.
                if (allowToDelete)
                {
                    (GetCurentConfig() as DefaultWorkShopmanager).AssemblyViewsConfig.AssemblyViewConfigItems.RemoveAll(x => x.IsSelected);
                    this.RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts a copy of the first selected entry right after it, named with "1" appended, so
        /// "Front" becomes "Front1". There is no catch here, so an exception goes back to the
        /// command.
        /// </summary>
        private void DuplicateItem()
        {
            DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
            AssemblyViewConfigItem itemSelected = c?.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
            AssemblyViewConfigItem newItem = null;
            if (itemSelected != null)
            {
                // Index is found before insertion; the same after-or-append rule as in AddNewItem
                // follows in both branches.
                int index = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(itemSelected);
                if (itemSelected is AssemblyViewSheetConfigItem)
                {
                    // The sheet copy keeps type, creation flags and name suffix; title block data
                    // comes later through CopyFromSelected.
                    AssemblyViewSheetConfigItem newSheetItem = new AssemblyViewSheetConfigItem(null,
                        itemSelected.AssemblieViewType,
                        itemSelected.CreateView,
                        itemSelected.ViewName + "1", Doc, null, itemSelected.CreateFreeView);
                    if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }

                    AddNewItemSheet(c, newSheetItem, index);

                    // Copying happens after insertion, so the template objects set by
                    // InitNewItemBeforeAdd are replaced with the source's templates.
                    this.CopyFromSelected(itemSelected, newSheetItem);

                    newItem = newSheetItem;
                }
                else
                {
                    // The selected crop view is carried over directly because CopyFromSelected
                    // does not copy it.
                    AssemblyViewConfigItem newAssItem = new AssemblyViewConfigItem(itemSelected.AssemblieViewType,
                        itemSelected.CreateView, itemSelected.ViewName + "1", itemSelected.CreateFreeView)
                    { CropSettingsViews = CropSettingsViews, SelectedCropSettingsView = itemSelected.SelectedCropSettingsView };
                    if ((index + 1) == c.AssemblyViewsConfig.AssemblyViewConfigItems.Count)
                    {
                        index = -1;
                    }
                    else
                    {
                        index++;
                    }

                    AddNewItem(c, newAssItem, index);

                    this.CopyFromSelected(itemSelected, newAssItem);

                    newItem = newAssItem;
                }
            }

            // For sheets, AddNewItemSheet already called OnNewItemAdded; the repeated call is
            // harmless because it unsubscribes before subscribing.
            if (newItem != null)
            {
                OnNewItemAdded(c, newItem);
            }

            this.RefreshAssemblyViews();
        }

        /// <summary>
        /// Gives newItem its own copies of every template object, then restores the document,
        /// catalog and id fields from the source, so those match the source rather than whatever
        /// came through the XML round trip. A null template on the source throws; the exception
        /// ends the copy early unless it is inside one of the local catch blocks.
        /// </summary>
        private void CopyFromSelected(AssemblyViewConfigItem item, AssemblyViewConfigItem newItem)
        {
            // The view template step is outside any local try, so a failure here skips all later
            // templates.
            newItem.ViewTemplate = DuplicateObject(item.ViewTemplate);
            newItem.ViewTemplate._doc = item.ViewTemplate._doc;
            newItem.ViewTemplate.AllViewTemplates = item.ViewTemplate.AllViewTemplates;
            newItem.ViewTemplate.ViewTemplateId = item.ViewTemplate.ViewTemplateId;
            try
            {
                // The view type template is optional; if it fails, the copy goes on with the
                // tagging templates.
                newItem.ViewTypeTemplate = DuplicateObject(item.ViewTypeTemplate);
                newItem.ViewTypeTemplate.InitDocument(item.ViewTypeTemplate.GetDocument());
                newItem.ViewTypeTemplate.AllTemplates = item.ViewTypeTemplate.AllTemplates;
                newItem.ViewTypeTemplate.RevitElementId = item.ViewTypeTemplate.RevitElementId;
            }
            catch
            {
            }

            newItem.TaggingTemplate = DuplicateObject(item.TaggingTemplate);
            newItem.TaggingTemplate.SetTaggingConfigurations(item.TaggingTemplate.AllTemplates);
            newItem.TagTemplate = DuplicateObject(item.TagTemplate);
            // The tag templates take their document from the source's view template, not from
            // their own source template.
            newItem.TagTemplate._doc = item.ViewTemplate._doc;
            newItem.TagTemplate.AllTemplates = item.TagTemplate.AllTemplates;
            newItem.TagTemplate.TagTemplateId = item.TagTemplate.TagTemplateId;

            newItem.TagTemplateSecond = DuplicateObject(item.TagTemplateSecond);
            newItem.TagTemplateSecond._doc = item.ViewTemplate._doc;
            newItem.TagTemplateSecond.AllTemplates = item.TagTemplateSecond.AllTemplates;
            newItem.TagTemplateSecond.TagTemplateId = item.TagTemplateSecond.TagTemplateId;


            newItem.TagTemplateThird = DuplicateObject(item.TagTemplateThird);
            newItem.TagTemplateThird._doc = item.ViewTemplate._doc;
            newItem.TagTemplateThird.AllTemplates = item.TagTemplateThird.AllTemplates;
            newItem.TagTemplateThird.TagTemplateId = item.TagTemplateThird.TagTemplateId;

            // DimensioningGUID is assigned, not copied, so both entries share that object.
            newItem.DimensioningTemplate = DuplicateObject(item.DimensioningTemplate);
            newItem.DimensioningTemplate.AllTemplates = item.DimensioningTemplate.AllTemplates;
            newItem.DimensioningTemplate.DimensioningGUID = item.DimensioningTemplate.DimensioningGUID;
            try
            {
                // Title block fields are copied only when both source and target are sheets.
                if (newItem is AssemblyViewSheetConfigItem && item is AssemblyViewSheetConfigItem)
                {
                    AssemblyViewSheetConfigItem sheetItem = item as AssemblyViewSheetConfigItem;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockID = sheetItem.TitleBlockID;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockName = sheetItem.TitleBlockName;
                    (newItem as AssemblyViewSheetConfigItem).TitleBlockUID = sheetItem.TitleBlockUID;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Deep copy by XML serialization and deserialization; it only works for types that the
        /// serializer round-trips, and any value that is not serialized comes back at its default.
        /// </summary>
        public T DuplicateObject<T>(T obj)
        {
            return (T)EltaTo.Utilities.SerializationUtils.Serializer.DeserializeXml(EltaTo.Revit.Extentions.Utilities.Serializer.SerializeXml(obj), typeof(T), true);
        }

        /// <summary>
        /// Swaps the first selected entry with the one after it. On the last entry, index1 equals
        /// Count, the indexer throws before any write, and the catch leaves the list unchanged.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
                AssemblyViewConfigItem itemSelected = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                if (itemSelected != null)
                {
                    int index1 = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(itemSelected);
                    // Postfix increment: index2 gets the original position and index1 becomes the
                    // next one. Example: selected at 2 gives index2 = 2 and index1 = 3.
                    int index2 = index1++;
                    AssemblyViewConfigItem item1 = c.AssemblyViewsConfig.AssemblyViewConfigItems[index2];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index2] = c.AssemblyViewsConfig.AssemblyViewConfigItems[index1];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index1] = item1;
                    this.RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Swaps the first selected entry with the one before it; on the first entry, index1
        /// becomes -1, the indexer throws before any write, and the list stays unchanged.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                DefaultWorkShopmanager c = GetCurentConfig() as DefaultWorkShopmanager;
                AssemblyViewConfigItem itemSelected = c.AssemblyViewsConfig.AssemblyViewConfigItems.Find(x => x.IsSelected);
                if (itemSelected != null)
                {
                    int index1 = c.AssemblyViewsConfig.AssemblyViewConfigItems.IndexOf(itemSelected);
                    // Postfix decrement: index2 keeps the original position and index1 is one
                    // less, so selected at 2 swaps with 1.
                    int index2 = index1--;
                    AssemblyViewConfigItem item1 = c.AssemblyViewsConfig.AssemblyViewConfigItems[index2];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index2] = c.AssemblyViewsConfig.AssemblyViewConfigItems[index1];
                    c.AssemblyViewsConfig.AssemblyViewConfigItems[index1] = item1;
                    this.RefreshAssemblyViews();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts at index, or appends when index is -1; any other out-of-range index throws, and
        /// the catch then drops the entry.
        /// </summary>
        private void AddNewItem(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem, int index = -1)
        {
            try
            {
                // Initialising before insertion means First() below still reads an existing entry,
                // never newItem itself.
                InitNewItemBeforeAdd(c, newItem);

                if (index != (-1))
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as the plain overload but also calls OnNewItemAdded, so sheet duplicates are wired
        /// immediately.
        /// </summary>
        private void AddNewItemSheet(DefaultWorkShopmanager c, AssemblyViewSheetConfigItem newItem, int index = -1)
        {
            try
            {
                InitNewItemBeforeAdd(c, newItem);

                if (index != (-1))
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Insert(index, newItem);
                }
                else
                {
                    c.AssemblyViewsConfig.AssemblyViewConfigItems.Add(newItem);
                }

                this.OnNewItemAdded(c, newItem);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Subscribes the configuration to the entry's changes and, outside smart assemblies mode,
        /// loads the tagging configurations from the repository. It then runs the uniqueness check
        /// on all entries when the entry has a real view type and a document is available.
        /// </summary>
        private void OnNewItemAdded(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            try
            {
                // Removing before adding keeps a single subscription when this runs twice for the
                // same entry.
                newItem.PropertyChanged -= c.OnItemPropertyChanged;
                newItem.PropertyChanged += c.OnItemPropertyChanged;

                if (!GLOBAL_SETTINGS.IsSmartAssemblies)
                {
                    List<GuidAndName> taggingConfigs = TaggingRepository.GetAllTaggingConfigs();
                    newItem.SetTaggingConfigurations(taggingConfigs);
                }

                if (newItem.AssemblieViewType != RevitAssemblyViewType.Invalid && Doc != null)
                {
                    c.AssemblyViewsConfig.IsAllItemsUniquelyComparable(Doc, c.ConfigurationName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Takes the document and the view, view type, tag and dimensioning catalogs from the
        /// list's first entry. An empty list makes First() throw, so callers' catch blocks then
        /// drop the new entry. Missing template objects are created empty before their catalogs are
        /// set.
        /// </summary>
        private static void InitNewItemBeforeAdd(DefaultWorkShopmanager c, AssemblyViewConfigItem newItem)
        {
            newItem.SetDoc(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            newItem.ViewTemplate.SetAllViewTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc, c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTemplate.AllViewTemplates, newItem.AssemblieViewType);
            try
            {
                // The view type template is optional here too; a failure does not stop the
                // remaining setup.
                newItem.ViewTypeTemplate.SetTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().ViewTypeTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);
            }
            catch
            {
            }

            if (newItem.TaggingTemplate == null)
            {
                newItem.TaggingTemplate = new TaggingConfigItem();
            }

            // Takes the tagging catalog from the first entry that has a tagging template, not
            // necessarily the first entry; if none has one, First throws.
            newItem.TaggingTemplate.SetTaggingConfigurations(c.AssemblyViewsConfig.AssemblyViewConfigItems.First(x => x.TaggingTemplate != null).TaggingTemplate.AllTemplates);
            newItem.TaggingTemplate.SetAndCheckIfTagFamilyIdMismatchOnDocument();

            if (newItem.TagTemplate == null)
            {
                newItem.TagTemplate = new TagTemplateConfigItem();
            }

            newItem.TagTemplate.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplate.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.TagTemplateSecond == null)
            {
                newItem.TagTemplateSecond = new TagTemplateConfigItem();
            }

            newItem.TagTemplateSecond.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateSecond.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.TagTemplateThird == null)
            {
                newItem.TagTemplateThird = new TagTemplateConfigItem();
            }

            newItem.TagTemplateThird.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().TagTemplateThird.AllTemplates, c.AssemblyViewsConfig.AssemblyViewConfigItems.First()._doc);

            if (newItem.DimensioningTemplate == null)
            {
                newItem.DimensioningTemplate = new DimensioningConfigItem();
            }

            // Dimensioning gets only the catalog; its document is not set here.
            newItem.DimensioningTemplate.SetAllTemplates(c.AssemblyViewsConfig.AssemblyViewConfigItems.First().DimensioningTemplate.AllTemplates);
        }
    }
}
