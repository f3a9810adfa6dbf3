/*
 * Backs an editor for one join configuration. It holds an ordered list of join items and exposes
 * commands to add an item, remove it, or move it up or down. Selection is not tracked in a field:
 * each command finds the selected item by scanning Items for the first entry whose IsSelectedInUI
 * flag is set, so the enabled state follows whatever the UI has flagged. Persist writes the whole
 * object as XML into a folder that depends on Identity.
 */
using EltaTo.Repository.Configuration;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.ObservableCollections;
using System.ComponentModel;
using System.IO;
using System.Windows.Input;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel
{
    /// <summary>
    /// Editable join configuration with item list commands and XML saving.
    /// </summary>
    public class CustomJoinVm : CustomJoinVmBase, IXmlConfigurationWithPersistance<CustomJoinVm>

    {
        /// <summary>
        /// Backing fields for the lazily built commands; each stays null until its property is
        /// first read.
        /// </summary>
        private ICommand _newItemCommand;
        private ICommand _removeItemCommand;
        private ICommand _moveItemUpCommand;
        private ICommand _moveItemDownCommand;
        /// <summary>
        /// Backing field for IsWallReinforcementEnviroment; nothing else in this class reads it.
        /// </summary>
        private bool _isWallReinforcementEnviroment;




        #region Constructors

        public CustomJoinVm()
        {

        }
        #endregion

        #region Persist
        /// <summary>
        /// Writes to the identity's config folder under the given name, or under ConfigurationName
        /// when the name is blank.
        /// </summary>
        public bool Persist(string name = "")
        {
            // Any exception from creating the folder or serializing is swallowed and turned into
            // false, so callers learn only that the save failed, not why.
            try
            {
                // The target folder depends on Identity, so configurations for different
                // identities are kept apart.
                var path = CustomJoinVmRepository.GetPathToConfigs(Identity);
                // The folder is created first so that the XML write does not fail on a missing
                // directory.
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path);
                }

                // For example, Persist("Corner") writes Corner.xml, while Persist("  ") counts as
                // blank and writes ConfigurationName plus .xml.
                if (string.IsNullOrWhiteSpace(name))
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, ConfigurationName + ".xml"));
                }
                else
                {
                    ApplicationData.SerializeXmlWithPath(this, Path.Combine(path, name + ".xml"));
                }
            }
            catch
            {
                return false;
                
            }
            
            return true;
        }
        #endregion

        #region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Commands

        /// <summary>
        /// Each command pairs an action with a predicate; the predicate decides whether the bound
        /// control is enabled.
        /// </summary>
        public ICommand NewItemCommand
        {
            get
            {
                if (_newItemCommand == null)
                {
                    // Commands are built once on first read and reused after that.
                    _newItemCommand = new RelayCommandWithRS(param =>
                        {
                            AddNewItem();
                        },
                        param =>
                        {
                            return CanAddNewItem();
                        });
                }

                return _newItemCommand;
            }
        }

        /// <summary>
        /// Enabled only while some item is flagged as selected in the UI.
        /// </summary>
        public ICommand RemoveItemCommand
        {
            get
            {
                if (_removeItemCommand == null)
                {
                    _removeItemCommand = new RelayCommandWithRS(param =>
                        {
                            RemoveItem();
                        },
                        param =>
                        {
                            return CanRemoveItem();
                        });
                }

                return _removeItemCommand;
            }
        }

        public ICommand MoveItemUpCommand
        {
            get
            {
                if (_moveItemUpCommand == null)
                {
                    _moveItemUpCommand = new RelayCommandWithRS(param =>
                        {
                            MoveItemUp();
                        },
                        param =>
                        {
                            return CanMoveItemUp();
                        });
                }

                return _moveItemUpCommand;
            }
        }

        public ICommand MoveItemDownCommand
        {
            get
            {
                if (_moveItemDownCommand == null)
                {
                    _moveItemDownCommand = new RelayCommandWithRS(param =>
                        {
                            MoveItemDown();
                        },
                        param =>
                    {
                        return CanMoveItemDown();
                    });
                }

                return _moveItemDownCommand;
            }
        }

        #endregion

        #region Command Methods

        /// <summary>
        /// Adding has no precondition, so the add command is always enabled.
        /// </summary>
        private bool CanAddNewItem()
        {
            return true;
        }

        private bool CanRemoveItem()
        {
            return IsAnyItemSelected();
        }

        private bool CanMoveItemUp()
        {
            // Returns -1 with no selection, so the check also rejects having nothing selected.
            return GetSelectedItemIndex() > 0;
        }

        private bool CanMoveItemDown()
        {
            // The selection check is needed here because -1 would pass the upper bound test.
            return IsAnyItemSelected() &&
                GetSelectedItemIndex() < (Items.Count - 1);
        }

        private void AddNewItem()
        {
            var newItem = new ItemInJoinVm();
            // New items get trimmer data only for trimmer identities and start on ExternalSide1
            // only for ridge-like joins that have two preset positions.
            if (Identity?.IsTrimmer() ?? false)
            {
                newItem.TrimmerData = new TrimmerData();
            }

            if (Identity?.IsRidgeLikeWithTwoPredefinedPositions() ?? false)
            {
                newItem.Position = JoinItemPossition.ExternalSide1;
            }

            Items.Add(newItem);
        }

        /// <summary>
        /// Only the first selected item is removed; the -1 check keeps a direct call with nothing
        /// selected from throwing.
        /// </summary>
        private void RemoveItem()
        {
            int selectedIndex = GetSelectedItemIndex();
            if (selectedIndex != -1)
            {
                Items.RemoveAt(selectedIndex);
            }
               
        }

        /// <summary>
        /// Moves the item one slot up; the prefix decrement makes the target index one less than
        /// the source.
        /// </summary>
        private void MoveItemUp()
        {
            // The guard repeats the command predicate so that a direct call is also safe; with
            // three items and index 2 selected, the item moves to index 1.
            if (CanMoveItemUp())
            {
                var currentItemIndex = GetSelectedItemIndex();

                Items.Move(currentItemIndex, --currentItemIndex);
            }
        }

        private void MoveItemDown()
        {
            // With three items, selecting index 0 moves it to 1, while selecting index 2 (the
            // last) fails the guard and nothing moves.
            if (CanMoveItemDown())
            {
                var currentItemIndex = GetSelectedItemIndex();

                Items.Move(currentItemIndex, ++currentItemIndex);
            }
        }

        /// <summary>
        /// Any other flagged items past the first are ignored by every command.
        /// </summary>
        private bool IsAnyItemSelected()
        {
            return GetSelectedItemIndex() != -1;
        }

        /// <summary>
        /// Returns the first item marked selected, or -1; only that first item is moved or removed.
        /// </summary>
        private int GetSelectedItemIndex()
        {
            // A linear scan over all items; each enable check and each action repeats it, so the
            // result always reflects the current flags.
            for (var i = 0; i < Items.Count; i++)
            {
                if (Items[i].IsSelectedInUI)
                {
                    return i;
                }
            }

            return -1;
        }
        #endregion

        #region UI Properties
        /// <summary>
        /// The setter only stores the value and raises no change notification.
        /// </summary>
        public bool IsWallReinforcementEnviroment
        {
            get { return _isWallReinforcementEnviroment; }
            set
            {
                _isWallReinforcementEnviroment = value;
            }
        }
        #endregion

    }
}
