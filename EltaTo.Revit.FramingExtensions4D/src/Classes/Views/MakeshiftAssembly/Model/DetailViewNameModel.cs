/*
 * Holds the two lists behind a detail-view name editor: parameter items that can still be picked,
 * and the ordered items chosen for the name. Four lazily built commands move the first flagged
 * item between the lists or shift it one place within the chosen list. Each command's can-execute
 * check reads the same selection flags as its action, so a command is enabled only when its action
 * has an item to work on. On creation every parameter type starts out available. After
 * SelectedItems is filled from elsewhere, SynchronizeSelectedWithAvailabale must run so that no
 * type appears in both lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Xml.Serialization;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Views.MakeshiftAssembly.Model
{
    public class DetailViewNameModel:System.ComponentModel.INotifyPropertyChanged
    {
        
        private TrulyObservableCollection<DetailViewNameParameterItem> _selectedItems;

        [XmlIgnore]
        private TrulyObservableCollection<DetailViewNameParameterItem> _availableItems;
        
        /// <summary>
        /// The order of this list is the order of the name parts, and MoveUp and MoveDown rewrite
        /// it. It is the only public property here without XmlIgnore, so it is the only one
        /// XmlSerializer writes.
        /// </summary>
        public TrulyObservableCollection<DetailViewNameParameterItem> SelectedItems
        {
            get
            {
                return _selectedItems;
            }
            set { _selectedItems = value;
                // Raised on every assignment, including the null step in the move methods.
                OnPropertyChanged("SelectedItems");
            }
        }

        /// <summary>
        /// Not persisted; the constructor rebuilds it each time and
        /// SynchronizeSelectedWithAvailabale prunes it against SelectedItems.
        /// </summary>
        [XmlIgnore]
        public TrulyObservableCollection<DetailViewNameParameterItem> AvailableItems
        {
            get
            {
                return _availableItems;
            }
            set { _availableItems = value;
                OnPropertyChanged("AvailableItems");
            }
        }
        
        #region COMMANDS

        #region Command Helpers
        
        /// <summary>
        /// Backing fields for the commands. Each getter creates its RelayCommandWithRS on first
        /// read and then reuses it, and a setter can swap in another command.
        /// </summary>
        private ICommand _add;
        private ICommand _remove;
        private ICommand _moveDown;
        private ICommand _moveUp;

        [XmlIgnore]
        public ICommand MoveDown
        {
            get
            {
                if (_moveDown == null)
                {
                    // The command parameter is ignored. Both execute and can-execute work from the
                    // IsSelectedSelected flags in SelectedItems.
                    _moveDown = new RelayCommandWithRS(param => this.MoveItemDown(), param => this.IsAnySelectedForMoveDown(null));
                }
                return _moveDown;
            }
            set { _moveDown = value; }
        }
        
        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    _moveUp = new RelayCommandWithRS(param => this.MoveItemUp(), param => this.IsAnySelectedForMoveUp(null));
                }
                return _moveUp;
            }
            set { _moveUp = value; }
        }
        
        [XmlIgnore]
        public ICommand Add
        {
            get
            {
                if (_add == null)
                {
                    // Add reads the IsSelected flags in AvailableItems, whereas Remove and the
                    // move commands read IsSelectedSelected in SelectedItems.
                    _add = new RelayCommandWithRS(param => this.AddItemToSelected(), param => this.IsAnySelectedInAvailable(null));
                }
                return _add;
            }
            set { _add = value; }
        }

        [XmlIgnore]
        public ICommand Remove
        {
            get
            {
                if (_remove == null)
                {
                    _remove = new RelayCommandWithRS(param => this.RemoveItemFromSelected(), param => this.IsAnySelectedInSelected(null));
                }
                return _remove;
            }
            set { _remove = value; }
        }

        #endregion
        
        /// <summary>
        /// Enables MoveDown only when the first flagged item is not already last. With three items
        /// and the flag on index 2, the test 2 &lt; 2 is false. First throws when nothing is
        /// flagged, and the empty catch turns that, or a null list, into false.
        /// </summary>
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = SelectedItems.First(x => x.IsSelectedSelected);
                if (firstOrDefault != null)
                {
                    return SelectedItems.IndexOf(firstOrDefault) < SelectedItems.Count - 1;
                }
            }
            catch
            {
            }

            return false;
        }
        
        /// <summary>
        /// Mirror of the move-down check: false when the first flagged item sits at index 0 or when
        /// nothing is flagged.
        /// </summary>
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = SelectedItems.First(x => x.IsSelectedSelected);
                if (firstOrDefault != null)
                {
                    return SelectedItems.IndexOf(firstOrDefault) != 0;
                }
            }
            catch
            {
            }

            return false;
        }
        
        /// <summary>
        /// Returns false rather than throwing when AvailableItems is null.
        /// </summary>
        public bool IsAnySelectedInAvailable(object command)
        {
            try
            {
                return AvailableItems.Any(x => x.IsSelected);
            }
            catch
            {
            }

            return false;
        }
        
        
        public bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return SelectedItems.Any(x => x.IsSelectedSelected);
            }
            catch
            {
            }

            return false;
        }
        
        /// <summary>
        /// Moves only the first item flagged IsSelected, appending it to the end of SelectedItems.
        /// Its flag is then cleared so it no longer counts toward Add's can-execute check. With
        /// nothing flagged, First throws and the catch leaves both lists untouched.
        /// </summary>
        public void AddItemToSelected()
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = AvailableItems.First(x => x.IsSelected);
                if (firstOrDefault != null)
                {
                    SelectedItems.Add(firstOrDefault);
                    AvailableItems.Remove(firstOrDefault);
                    firstOrDefault.IsSelected = false;
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Returns the first IsSelectedSelected item to the end of AvailableItems, so a round trip
        /// of add and remove changes the order of the available list.
        /// </summary>
        public void RemoveItemFromSelected()
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = SelectedItems.First(x => x.IsSelectedSelected);
                if (firstOrDefault != null)
                {
                    SelectedItems.Remove(firstOrDefault);
                    AvailableItems.Add(firstOrDefault);
                }
            }
            catch
            {
            }
        }
        
        /// <summary>
        /// Swaps the first flagged item with its successor. The post-increment leaves nextIndex at
        /// the old position and index one past it: an item flagged at 1 gives nextIndex 1 and index
        /// 2, so items 1 and 2 trade places. For the last item the index runs past the end, the
        /// catch absorbs the exception and the list stays as it was.
        /// </summary>
        private void MoveItemDown()
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = SelectedItems.First(x => x.IsSelectedSelected);
                if (firstOrDefault != null)
                {
                    int index = SelectedItems.IndexOf(firstOrDefault);
                
                    //needs to go down
                    int nextIndex = index++;
                    DetailViewNameParameterItem temp = SelectedItems[nextIndex];
                    SelectedItems[nextIndex] = SelectedItems[index];
                    SelectedItems[index] = temp;
                    
                    // The reordered items are copied into a new collection and assigned through
                    // the property, null first. PropertyChanged therefore fires for SelectedItems
                    // and hands bindings a different instance.
                    TrulyObservableCollection<DetailViewNameParameterItem> temporary =
                        new TrulyObservableCollection<DetailViewNameParameterItem>();
                    foreach (DetailViewNameParameterItem parameterItem in SelectedItems)
                    {
                        temporary.Add(parameterItem);
                    }

                    SelectedItems = null;
                    SelectedItems = temporary;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same as MoveItemDown but with a post-decrement: an item flagged at 2 gives nextIndex 2
        /// and index 1, so it swaps with its predecessor. At index 0 the index becomes -1, the
        /// catch absorbs the exception and the list is unchanged.
        /// </summary>
        private void MoveItemUp()
        {
            try
            {
                DetailViewNameParameterItem firstOrDefault = SelectedItems.First(x => x.IsSelectedSelected);
                if (firstOrDefault != null)
                {
                    int index = SelectedItems.IndexOf(firstOrDefault);
                
                    //needs to go up
                    int nextIndex = index--;
                    DetailViewNameParameterItem temp = SelectedItems[nextIndex];
                    SelectedItems[nextIndex] = SelectedItems[index];
                    SelectedItems[index] = temp;
                    
                    TrulyObservableCollection<DetailViewNameParameterItem> temporary =
                        new TrulyObservableCollection<DetailViewNameParameterItem>();
                    foreach (DetailViewNameParameterItem parameterItem in SelectedItems)
                    {
                        temporary.Add(parameterItem);
                    }

                    SelectedItems = null;
                    SelectedItems = temporary;
                }
            }
            catch
            {
            }
        }
        
        #endregion

        /// <summary>
        /// Fills AvailableItems with one item for each of HostMark, AssemblyName, AssemblyMark and
        /// ViewName, and starts SelectedItems empty.
        /// </summary>
        public DetailViewNameModel()
        {
            _selectedItems = new TrulyObservableCollection<DetailViewNameParameterItem>();
            _availableItems = new TrulyObservableCollection<DetailViewNameParameterItem>();
            _availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.HostMark));
            _availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.AssemblyName));
            _availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.AssemblyMark));
            _availableItems.Add(new DetailViewNameParameterItem(DetailViewNameParameterItemType.ViewName));
        }

        /// <summary>
        /// When nothing is selected, seeds SelectedItems with a HostMark item whose Suffix is "-",
        /// followed by ViewName. The field is assigned directly, so no PropertyChanged is raised.
        /// Every item whose Parameter matches a selected one is then removed from AvailableItems;
        /// with the defaults, only AssemblyName and AssemblyMark stay available.
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            if (!_selectedItems.Any())
            {
                DetailViewNameParameterItem host = new DetailViewNameParameterItem(DetailViewNameParameterItemType.HostMark);
                host.Suffix = "-";
                _selectedItems =
                    new TrulyObservableCollection<DetailViewNameParameterItem>()
                        { host,
                            new DetailViewNameParameterItem(DetailViewNameParameterItemType.ViewName) };
            }
            
            foreach (DetailViewNameParameterItem selected in SelectedItems)
            {
                DetailViewNameParameterItem isAvailable =
                    AvailableItems.FirstOrDefault(x => x.Parameter == selected.Parameter);
                if (isAvailable != null)
                {
                    AvailableItems.Remove(isAvailable);
                }
            }
        }

        
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copies the event to a local before the null check, so a handler removed between the
        /// check and the call cannot lead to a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            System.ComponentModel.PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
