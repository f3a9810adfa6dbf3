/*
 * Holds one custom framing-join configuration as an ordered list of join items with a name and
 * GUID, and exposes it to a WPF view through change notification and lazily built commands. The
 * read helpers take either the first item or the first item with a positive Count to resolve a
 * Revit family symbol or side width, and they turn errors into null or 0. The item commands add,
 * duplicate, remove and reorder entries, and they find their target through the first item flagged
 * IsSelectedInUI. The configuration commands convert the object to a CustomJoinVm and write or
 * delete its file in the repository chosen by Identity. They then run
 * RaiseConfigurationListChangedEvent and, for saves, publish JoinDatabaseConfigurationChanged.
 */
using EltaTo.CommonControls.UI.GetValueViews;
using EltaTo.Revit.Extentions.Utilities;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model.Database;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.ElementUtils;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Prism.Events;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using EltaTo.Repository.Common;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using System.Xml.Serialization;
using System.ComponentModel;
using Serializer = EltaTo.Utilities.SerializationUtils.Serializer;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    /// <summary>
    /// Serialized with XmlSerializer: members marked XmlIgnore exist only at runtime, while Items,
    /// ConfigurationName, GUID, LinkWithConfiguration and Identity travel with the stored
    /// configuration.
    /// </summary>
    public class CustomConnectionBaseBase : INotifyPropertyChanged
    {
        #region fields
        /// <summary>
        /// Set from outside and false by default, so a new or deserialized configuration shows the
        /// warning suffix in ConfigurationNameWithMessage until something sets it to true.
        /// </summary>
        [XmlIgnore] public bool IsConfigurationTypesValid { get; set; } = false;

        [XmlIgnore] public string IsConfigurationTypesValidTooltip { get; set; }
        /// <summary>
        /// !!!! this is used only in MainWindow as fasade for ConfigurationName and IsConfigurationTypesValid
        /// </summary>
        [XmlIgnore]
        public string ConfigurationNameWithMessage
        {
            // Computed on every read from the name and the flag; with name "Wall A" and the flag
            // false it yields "Wall A [" plus the localized warning plus "]".
            get
            {
                if (IsConfigurationTypesValid)
                {
                    return ConfigurationName;
                }
                else
                {
                    return ConfigurationName + " [" + Ac.Mui.Localization.GetString("warningSomeTypesNotFoundInCurrentProject") + "]";
                }
            }
        }

        #region Items
        /// <summary>
        /// Starts as an empty collection so the item commands work on a new instance; the setter
        /// replaces the whole collection and raises Items.
        /// </summary>
        private ObservableCollectionEx<CustomJoinItemWithType> _items = new ObservableCollectionEx<CustomJoinItemWithType>();
        public ObservableCollectionEx<CustomJoinItemWithType> Items
        {
            get { return _items; }
            set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }
        #endregion Items

        private string _configurationName = "";
        public string ConfigurationName
        {
            get { return _configurationName; }
            set
            {
                _configurationName = value;
                OnPropertyChanged("ConfigurationName");
            }
        }
        
        /// <summary>
        /// Each constructed instance gets a fresh random GUID, and deserialization overwrites it
        /// with the stored value; the delete, rename and save-as paths find stored files by this
        /// value.
        /// </summary>
        public string GUID { get; set; } = System.Guid.NewGuid().ToString();
        public bool LinkWithConfiguration { get; set; } = false;
                     
        /// <summary>
        /// Not serialized, so it stays F after loading unless it is set; it is read only when
        /// Identity is first built.
        /// </summary>
        [XmlIgnore] public WallJoinType ConnectionType { get; set; } = WallJoinType.F;
        /// <summary>
        /// Optional instance-level aggregator; every use goes through the null-conditional
        /// operator, so it may stay null.
        /// </summary>
        [XmlIgnore] public Prism.Events.IEventAggregator _eventAggregator;
        [XmlIgnore] public WeakAction RaiseConfigurationListChangedEvent;

        /// <summary>
        /// Built on the first read of Identity from ConnectionType at that moment, the wood-tool
        /// global state and the repository's none configuration type; later changes to
        /// ConnectionType do not rebuild it, and a stored identity replaces it on load.
        /// </summary>
        private CustomJoinTypeIdentity _identity;
        public CustomJoinTypeIdentity Identity
        {
            get
            {
                if (_identity == null)
                {
                    _identity = new CustomJoinTypeIdentity(ConnectionType, GLOBAL_STATE.IsWoodTool(),CustomJoinVmRepository.GetNoneConfigurationType());
                }
                return _identity;
            }
            set { _identity = value; }
        }
        #endregion fields
        #region NotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName) => 
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        #endregion NotifyPropertyChanged

        #region public methods
        /// <summary>
        /// Returns the first item's symbol whatever its Count; an empty Items makes First throw,
        /// and that or any failure in GetSymbol is caught and becomes null.
        /// </summary>
        public FamilySymbol GetFirstSymbol(Document doc, double currentLayerWidth)
        {
            try
            {
                if (Items != null)
                {
                    CustomJoinItemWithType first = Items.First();
                    return first.TypeDefinition.GetSymbol(doc, currentLayerWidth);
                }
            }
            catch { }
            return null;
        }
        /// <summary>
        /// Unlike GetFirstSymbol, skips items whose Count is 0 or less, so with counts 0, 2, 1 the
        /// second item is resolved; null comes back when no item qualifies, its type definition is
        /// null or a call throws.
        /// </summary>
        public FamilySymbol GetFirstSymbolWithCount(Document doc, double currentLayerWidth)
        {
            try
            {
                CustomJoinItemWithType customJoinItemWithType = Items?.FirstOrDefault(x => x.JoinItemDefinition.Count > 0);
                if (customJoinItemWithType?.TypeDefinition != null)
                {
                    return customJoinItemWithType.TypeDefinition.GetSymbol(doc, currentLayerWidth);
                }
            }
            catch { }
            return null;
        }

        /// <summary>
        /// Uses First with the same Count filter, so when no item has a positive Count the call
        /// throws and the catch returns 0, as it also does for a null Items.
        /// </summary>
        public double GetFirstItemSideWidth(Document doc, double currentLayerWidth)
        {
            try
            {
                CustomJoinItemWithType customJoinItemWithType = Items?.First(x => x.JoinItemDefinition.Count > 0);
                if (customJoinItemWithType != null)
                {
                    return customJoinItemWithType.GetItemSideWidth(doc, currentLayerWidth);
                }
            }
            catch { }
            return 0;
        }
        
        /// <summary>
        /// !!! gets sum of all item's beams configuration Count
        /// </summary>
        public int GetTotalBeamCount()
        {
            // With counts 2, 1 and 0 the result is 3; a null Items makes Sum throw, and the result
            // stays 0.
            int results = 0;
            try
            {
                results = Items.Sum(x => x.JoinItemDefinition.Count);
            }
            catch { }
            return results;
        }


        /// <summary>
        /// Null, empty and whitespace-only names all come back as an empty string, so callers never
        /// receive null.
        /// </summary>
        public string GetConfigurationNameForMarking()
        {
            if (!string.IsNullOrWhiteSpace(this.ConfigurationName))
            {
                return this.ConfigurationName;
            }
            return "";

        }


        /// <summary>
        /// !!! no External or Internal connections
        /// </summary>
        public bool IsNonCenter()
        {
            // An absent or empty list counts as non-center; otherwise every item needs a positive
            // Count and a RotatedPosition other than Center, so a single item with Count 0 or a
            // single Center item makes the result false.
            bool result = true;
            if (Items != null && Items.Count>0)
            {
                result = Items.All(item => item.JoinItemDefinition.Count > 0 &&  item.JoinItemDefinition.RotatedPosition != JoinItemRotatedPositionType.Center);
            }
            return result;
        }
        #endregion public methods

        #region Commands

        #region NewItem
        private ICommand _newItemCommand;
        public ICommand NewItemCommand
        {
            get
            {
                // Created once on the first read and cached, so bindings always see the same
                // command; the move, duplicate, remove and configuration commands below follow the
                // same pattern.
                if (_newItemCommand == null)
                {
                    _newItemCommand = new RelayCommandWithRS((param) =>
                    {
                        AddNewItem();
                    }, (param) => CanAddNewItem());
                }
                return _newItemCommand;
            }
        }

        /// <summary>
        /// Reads the _identity field rather than Identity, so the row limits apply only after
        /// Identity has been built or assigned. Studs are capped at two items when
        /// CustomStudsOnlyTwoRowsTwoCount is on, unless IsCrippleRidgePlacesAsStud is true.
        /// Noggings are capped at two items when CustomNoggingsOnlyOneRow is on. Any other non-null
        /// list may grow without limit.
        /// </summary>
        private bool CanAddNewItem()
        {
            if ((this._identity?.IsStud() ?? false) && GLOBAL_SETTINGS.CustomStudsOnlyTwoRowsTwoCount && (!this._identity.IsCrippleRidgePlacesAsStud()))
            {
                return Items != null && Items.Count < 2;
            }
            else if ((this._identity?.IsNogging() ?? false) && GLOBAL_SETTINGS.CustomNoggingsOnlyOneRow)
            {
                return Items != null && Items.Count < 2;
            }
         
            return Items != null;
        }

        /// <summary>
        /// Virtual so derived types can change how a new item is made; it needs a non-null Items,
        /// which the command's CanAddNewItem check ensures, and direct callers must keep to that.
        /// </summary>
        protected virtual void AddNewItem()
        {
            CustomJoinItemWithType newItem = new CustomJoinItemWithType();

            // The trimmer check reads the field and is skipped while Identity has not been built,
            // whereas the ridge check below reads Identity and builds it if needed.
            if (_identity?.IsTrimmer() ?? false)
            {
                newItem.JoinItemDefinition.TrimmerData = new TrimmerData();
            }


            
            if (Identity?.IsRidgeLikeWithTwoPredefinedPositions() ?? false)
            {
                newItem.JoinItemDefinition.Position = JoinItemPossition.ExternalSide1;
            }

            // A new item takes a fresh copy of the first item's type definition and its own combo
            // box view model, built over the first item's list with the copied TypeUID, so it
            // starts with the same type as the first row.
            if(Items.Count > 0)
            {
                CustomJoinItemWithType oldItem = Items.FirstOrDefault();
                if(oldItem != null)
                {
                    newItem.TypeDefinition = new SerializedTypeByDepth(oldItem.TypeDefinition);
                    newItem.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(oldItem.ComboBoxRevitVMDataContext.Items, newItem.TypeDefinition.TypeUID);
                }
            }
   

            Items.Add(newItem);
            OnPropertyChanged("Items");
        }        
        #endregion NewItem

        #region DuplicateItem
        private ICommand _duplicateItemCommand;
        public ICommand DuplicateItemCommand
        {
            get
            {
                if (_duplicateItemCommand == null)
                {
                    _duplicateItemCommand = new RelayCommandWithRS((param) =>
                    {
                        DuplicateItem();
                    }, (param) => CanDuplicateItem());
                }
                return _duplicateItemCommand;
            }
        }

        /// <summary>
        /// Duplication needs a selected item and room under the same row limits that apply to
        /// adding.
        /// </summary>
        private bool CanDuplicateItem()
        {
            return IsAnyItemSelected() && CanAddNewItem();
        }


        private void DuplicateItem()
        {
            // Checked again because Execute can be called without a prior CanExecute query.
            if (CanDuplicateItem())
            {
                int selectedIndex = GetSelectedItemIndex();
                CustomJoinItemWithType selectedItem = Items[selectedIndex];
                CustomJoinItemWithType newItem = Serializer.CloneObjectByXmlSerialization(selectedItem);
                // The clone's TypeDefinition and combo box view model are rebuilt from the source
                // item, so the copy holds its own instances of both.
                newItem.TypeDefinition = new SerializedTypeByDepth(selectedItem.TypeDefinition);
                newItem.ComboBoxRevitVMDataContext = new ComboBoxRevitVM(selectedItem.ComboBoxRevitVMDataContext.Items, selectedItem.TypeDefinition.TypeUID);

                // The copy goes right after its source: duplicating index 1 in a list of three
                // puts it at index 2 and moves the old index 2 to 3.
                Items.Insert(selectedIndex + 1, newItem);
                OnPropertyChanged("Items");
            }
        }

        #endregion DuplicateItem

        #region RemoveItem
        private ICommand _removeItemCommand;
        public ICommand RemoveItemCommand
        {
            get
            {
                if (_removeItemCommand == null)
                {
                    _removeItemCommand = new RelayCommandWithRS((param) =>
                    {
                        RemoveItem();
                    }, (param) => CanRemoveItem());
                }
                return _removeItemCommand;
            }
        }

        private bool CanRemoveItem()
        {
            // At least one item must always remain, so the last item cannot be removed even when
            // it is selected.
            return IsAnyItemSelected() && Items.Count > 1;
        }

        private void RemoveItem()
        { 
            // Repeats the one-item guard for direct calls; with no selection the index is -1 and
            // nothing is removed, though Items is still raised.
            if (Items.Count == 1)
            {
                return;
            }

            int selectedIndex = GetSelectedItemIndex();
            if (selectedIndex != -1)
            {
                Items.RemoveAt(selectedIndex);
            }

            OnPropertyChanged("Items");
        }
        #endregion RemoveItem


        #region MoveItemUp
        private ICommand _moveItemUpCommand;
        public ICommand MoveItemUpCommand
        {
            get
            {
                if (_moveItemUpCommand == null)
                {
                    _moveItemUpCommand = new RelayCommandWithRS((param) =>
                    {
                        MoveItemUp();
                    }, (param) => CanMoveItemUp());
                }
                return _moveItemUpCommand;
            }
        }

        private bool CanMoveItemUp()
        {
            // Both -1 (nothing selected) and 0 (already first) fail this test, so no separate
            // selection check is needed.
            return GetSelectedItemIndex() > 0;
        }

        private void MoveItemUp()
        {
            if (CanMoveItemUp())
            {
                int selectedIndex = GetSelectedItemIndex();
                // Arguments are evaluated left to right, so with the selection at index 2 this is
                // Move(2, 1): the old index is read before the decrement.
                Items.Move(selectedIndex, --selectedIndex);
            }
            OnPropertyChanged("Items");
        }
        #endregion MoveItemUp

        #region MoveItemDown
        private ICommand _moveItemDownCommand;
        public ICommand MoveItemDownCommand
        {
            get
            {
                if (_moveItemDownCommand == null)
                {
                    _moveItemDownCommand = new RelayCommandWithRS((param) =>
                    {
                        MoveItemDown();
                    }, (param) => CanMoveItemDown());
                }
                return _moveItemDownCommand;
            }
        }

        private bool CanMoveItemDown()
        {
            // The selection check is required because -1 would otherwise pass the upper-bound
            // test; with three items, index 1 can move down and index 2 cannot.
            return IsAnyItemSelected() && GetSelectedItemIndex() < (Items.Count - 1);
        }

        private void MoveItemDown()
        {
            if (CanMoveItemDown())
            {
                int selectedIndex = GetSelectedItemIndex();
                // Uses the same evaluation order as moving up: index 1 gives Move(1, 2).
                Items.Move(selectedIndex, ++selectedIndex);
            }
            OnPropertyChanged("Items");
        }
        #endregion MoveItemDown
        
        #region SaveTypeConfiguration
        private ICommand _saveToTypeConfigurationCommand;
        public ICommand SaveToTypeConfigurationCommand
        {
            get
            {
                if (_saveToTypeConfigurationCommand == null)
                {
                    _saveToTypeConfigurationCommand = new RelayCommandWithRS((param) =>
                    {
                        SaveTypeConfiguration();
                    }, (param) => CanSaveTypeConfiguration());
                }
                return _saveToTypeConfigurationCommand;
            }
        }
        private bool CanSaveTypeConfiguration()
        {
            // Both save commands share this check, so a configuration with a blank name can be
            // neither saved nor saved under a new name.
            return !string.IsNullOrWhiteSpace(this.ConfigurationName);
        }
        #endregion SaveTypeConfiguration

        #region SaveAsTypeConfiguration
        private ICommand _saveAsToTypeConfigurationCommand;
        public ICommand SaveAsToTypeConfigurationCommand
        {
            get
            {
                if (_saveAsToTypeConfigurationCommand == null)
                {
                    _saveAsToTypeConfigurationCommand = new RelayCommandWithRS((param) =>
                    {
                        SaveAsTypeConfiguration();
                    }, (param) => CanSaveTypeConfiguration());
                }
                return _saveAsToTypeConfigurationCommand;
            }
        }
        #endregion SaveAsTypeConfiguration

        #region RenameConfiguration
        private ICommand _renameConfigurationCommand;
        public ICommand RenameConfigurationCommand
        {
            get
            {
                if (_renameConfigurationCommand == null)
                {
                    _renameConfigurationCommand = new RelayCommandWithRS((param) =>
                    {
                        RenameTypeConfiguration();
                    }, (param) => CanRenameTypeConfiguration());
                }
                return _renameConfigurationCommand;
            }
        }

        private bool CanRenameTypeConfiguration()
        {
            // Always available; an unusable name is rejected later by the file-name check.
            return true;
        }
        #endregion RenameConfiguration
        #region DeleteConfiguration
        private ICommand _deleteConfigurationCommand;
        public ICommand DeleteConfigurationCommand
        {
            get
            {
                if (_deleteConfigurationCommand == null)
                {
                    _deleteConfigurationCommand = new RelayCommandWithRS((param) =>
                    {
                        DeteteConfiguration();
                    }, (param) => CanDeleteConfiguration());
                }
                return _deleteConfigurationCommand;
            }
        }

        private bool CanDeleteConfiguration()
        {
            // True only when the repository for the current Identity holds a stored configuration
            // with this object's GUID, so an unsaved configuration cannot be deleted; reading
            // Identity here builds it if needed.
            return CustomJoinVmRepository.GetCustomJoinRepository(Identity).Configurations.FirstOrDefault(x => x.Item.GUID == this.GUID) != null;
        }
        #endregion DeleteConfiguration

        #endregion Commands

        #region private methods
        private bool IsAnyItemSelected()
        {
            return GetSelectedItemIndex() != -1;
        }

        /// <summary>
        /// Returns the index of the first item flagged IsSelectedInUI, or -1 when none is flagged;
        /// when several are flagged, the lowest index wins.
        /// </summary>
        private int GetSelectedItemIndex()
        {
            for (int i = 0; i < Items.Count; i++)
            {
                if (Items[i].JoinItemDefinition.IsSelectedInUI)
                {
                    return i;
                }
            }
            return -1;
        }

        private void DeteteConfiguration()
        {
            // Only the stored file goes away; this object keeps its items and name in memory, and
            // the owner is told to refresh its list.
            DeserializedObjectFromFile<CustomJoinVm> itemToDelete = CustomJoinVmRepository.GetCustomJoinRepository(Identity).Configurations.FirstOrDefault(x => x.Item.GUID == this.GUID);
            if(itemToDelete != null)
            {
                itemToDelete.FileInformation.Delete();
                OnConfigurationListChanged();
            }
        }
        private void SaveTypeConfiguration()
        {
            // The converter may return null, and then nothing is written or announced; after
            // writing, the change is published on the instance aggregator when one is set and
            // always on MainWindow's shared aggregator.
            CustomJoinVm customJoinVm = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            if(customJoinVm != null)
            {
                customJoinVm.Persist("");
                OnConfigurationListChanged();
                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);
                MainWindow.EventAggregator.GetEvent<JoinDatabaseConfigurationChanged>().Publish(this);
            }
        }
        private void SaveAsTypeConfiguration()
        {
            // Writes a copy under a name asked from the user, reloads it, gives it a new GUID,
            // clears IsPedefinedConfig and writes it again; the stored file this object came from
            // stays in place.
            CustomJoinVm customJoinVm = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            if (customJoinVm != null)
            {
                // Any exception from the dialog, the writes or the lookup is caught and dropped;
                // one raised before the final assignments leaves this object's name and GUID
                // unchanged.
                try
                {
                    string configurationName = customJoinVm.ConfigurationName;

                    GetValue getValueForm = new GetValue(false)
                    {
                        Title = "Duplicate.."
                    };
                    getValueForm.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    getValueForm.tbValue.Text = configurationName;
                    getValueForm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    getValueForm.ShowDialog();
                    
                    // Only an explicit true result goes on; a false or null result counts as
                    // cancel, and a name that fails IsFileNameValid also writes nothing.
                    if (getValueForm.DialogResult.HasValue && getValueForm.DialogResult.Value)
                    {
                        string newName = getValueForm.tbValue.Text;
                        if (FileNameUtils.IsFileNameValid(newName, true))
                        {
                            customJoinVm.Persist(newName);
                            // The copy is reloaded by name from the repository of the current
                            // Identity; if that returns null, the second write, the list refresh
                            // and the switch to the new name and GUID are all skipped.
                            CustomJoinVm customJoinVmFromDisk = CustomJoinVmRepository.GetCustomJoinRepository(Identity).GetConfigurationFromDisk(newName);
                            if (customJoinVmFromDisk != null)
                            {
                                customJoinVmFromDisk.ConfigurationName = newName;
                                customJoinVmFromDisk.GUID = System.Guid.NewGuid().ToString();
                                customJoinVmFromDisk.IsPedefinedConfig = false;
                                customJoinVmFromDisk.Persist("");
                                OnConfigurationListChanged();
                                // From here this object refers to the new copy, so later saves and
                                // deletes act on it instead of on the source file.
                                this.ConfigurationName = newName;
                                this.GUID = customJoinVmFromDisk.GUID;

                                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);

                            }
                        }
                    }
                }
                catch { }
            }
        }
        private void RenameTypeConfiguration()
        {
            // Works like save-as and then removes the entry that held the old GUID, which turns
            // the copy into a move to the new name.
            CustomJoinVm customJoinVm = CustomConnectionToConnectionWithTypesConverter.ConvertToTypeConfiguration(this);
            if (customJoinVm != null)
            {
                try
                {
                    string configurationName = customJoinVm.ConfigurationName;

                    GetValue getValueForm = new GetValue(false)
                    {
                        Title = Ac.Mui.Localization.GetString("buttonRename")
                    };
                    getValueForm.labelValue.Content = Ac.Mui.Localization.GetString("messageEnterConfigurationName");
                    getValueForm.tbValue.Text = configurationName;
                    getValueForm.WindowStartupLocation = WindowStartupLocation.CenterScreen;
                    getValueForm.ShowDialog();
                    
                    if (getValueForm.DialogResult.HasValue && getValueForm.DialogResult.Value)
                    {
                        string newName = getValueForm.tbValue.Text;
                        if (FileNameUtils.IsFileNameValid(newName, true))
                        {
                            customJoinVm.Persist(newName);
                            CustomJoinVm customJoinVmFromDisk = CustomJoinVmRepository.GetCustomJoinRepository(Identity).GetConfigurationFromDisk(newName);
                            if (customJoinVmFromDisk != null)
                            {
                                customJoinVmFromDisk.ConfigurationName = newName;
                                customJoinVmFromDisk.GUID = System.Guid.NewGuid().ToString();
                                customJoinVmFromDisk.IsPedefinedConfig = false;
                                customJoinVmFromDisk.Persist("");
                                 try
                                {
                                    // This must run before this.GUID is reassigned below: the
                                    // lookup still uses the old GUID and so finds the source file,
                                    // whereas after the swap it would match the new copy. Failures
                                    // here are ignored so the rename still completes.
                                    DeserializedObjectFromFile<CustomJoinVm> itemToDelete = CustomJoinVmRepository.GetCustomJoinRepository(Identity).Configurations.FirstOrDefault(x => x.Item.GUID == this.GUID);
                                    if (itemToDelete != null)
                                    {
                                        itemToDelete.FileInformation.Delete();
                                        OnConfigurationListChanged();
                                    }
                                }
                                catch { }


                                // Raised whether or not the old file was found, so the owner
                                // refreshes at least once and possibly twice.
                                OnConfigurationListChanged();
                                this.ConfigurationName = newName;

                                this.GUID = customJoinVmFromDisk.GUID;
                                _eventAggregator?.GetEvent<JoinDatabaseConfigurationChanged>()?.Publish(this);

                            }
                        }
                    }
                }
                catch { }
            }
        }

        private void OnConfigurationListChanged()
        {
            // Runs the action the owner supplied, if any; when none is assigned, list changes go
            // unannounced.
            this.RaiseConfigurationListChangedEvent?.Execute();
        }

        #endregion private methods
    }
}
