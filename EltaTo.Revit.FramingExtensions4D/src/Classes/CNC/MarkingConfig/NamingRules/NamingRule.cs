/*
 * Builds a text name for a Revit element from an ordered list of naming items, and lets a UI edit
 * that list. Items start in an available pool built by the constructor, and the add and remove
 * actions move them between that pool and the rule list. Rules is the XML-serialized form and
 * RuleItems is the live collection built lazily from it. The _rulesRead flag records whether
 * RuleItems has been read, which decides what Rules returns. Move actions swap neighbours and then
 * replace the live collection so bindings refresh. GenerateName joins each item's value for an
 * element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Input;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem;
using EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingItem.CNCItems;

namespace EltaTo.Revit.FramingExtensions4D.Classes.CNC.MarkingConfig.NamingRules
{
    [Obsolete("For new items with marking rules use NamingRuleByParameter")]
    public class NamingRule : INotifyPropertyChanged
    {
        #region private
        /// <summary>
        /// Stays false until the RuleItems getter first runs. Until then, Rules returns the raw
        /// deserialized list; afterwards it returns a snapshot of _ruleItems.
        /// </summary>
        bool _rulesRead;
        /// <summary>
        /// Private copy of what goes into serialization
        /// </summary>
        List<object> _rules;
        /// <summary>
        /// Current rule items, completer wrappers than _rules
        /// </summary>
        TrulyObservableCollection<INamingItem> _ruleItems;
        /// <summary>
        /// All possible available naming rule items
        /// </summary>
        [XmlIgnore]
        TrulyObservableCollection<INamingItem> _availableItems;
        #endregion
        #region Rules
        /// <summary>
        /// Parameter Rules for this collection
        /// </summary>
        [XmlElement("CNCPartNameNI", typeof(CNCPartNameNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("CNCPartNumberNI", typeof(CNCPartNumberNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("CutLengthNI", typeof(CutLengthNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FmSortMarkNI", typeof(FmSortMarkNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FmFramingMemberTypeNI", typeof(FmFramingMemberTypeNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FmHostSortMarkNI", typeof(FmHostSortMarkNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FramingMemberNI", typeof(FramingMemberNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FramingMemberDescriptionNI", typeof(FramingMemberDescriptionNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("FmModuleMarkNI", typeof(FmModuleMarkNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("ProjectNameNI", typeof(ProjectNameNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("ProjectNumberNI", typeof(ProjectNumberNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        [XmlElement("CommentsNI", typeof(CommentsNI), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public List<object> Rules
        {
            get
            {
                // Before the live collection exists, the list set by deserialization is handed
                // back unchanged. Afterwards, a new list copied from _ruleItems is returned on
                // each read, so edits to that copy do not reach the rules.
                if (!_rulesRead) return _rules;
                return _ruleItems.Cast<object>().ToList<object>();
            }
            set { _rules = value; }
        }
        #endregion

        #region RuleItems
        /// <summary>
        /// Collection which defines pattern for naming.
        /// As last serialization item, it shoud be Xml Ignored
        /// </summary>
        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> RuleItems
        {
            get
            {
                // The rule collection is built lazily from _rules only on first access. Cast
                // throws if any deserialized entry is not an INamingItem.
                if (_ruleItems is null && _rules != null && _rules.Count > 0)
                {
                    _ruleItems = new TrulyObservableCollection<INamingItem>((_rules.ToList<object>()).Cast<INamingItem>().ToList<INamingItem>());
                }
                else if (_ruleItems is null)
                {
                    _ruleItems = new TrulyObservableCollection<INamingItem>();
                }
                // Set on every read, including the null-handling branches, so from now on Rules
                // and SynchronizeSelectedWithAvailabale work from _ruleItems.
                _rulesRead = true;
                return _ruleItems;
            }
            set
            {
                _ruleItems = value;
                // Removes the new rule items from the available pool; when the value is null,
                // _ruleItems is null and nothing is removed.
                SynchronizeSelectedWithAvailabale();
                OnPropertyChanged("RuleItems");
            }
        }
        #endregion
        #region TextPosition

        public TextPositionRule TextPositioningRule { get; set; }

        #endregion
        #region AddAvailableItems
        /// <summary>
        /// Collection of all available naming items
        /// </summary>
        [XmlIgnore]
        public TrulyObservableCollection<INamingItem> AvailableItems
        {
            get
            {
                // Every read first strips from the pool each item whose GUID matches a rule item,
                // so items loaded from XML do not also show as available.
                SynchronizeSelectedWithAvailabale();
                return _availableItems;
            }
            set
            {
                _availableItems = value;
                OnPropertyChanged("AvailableItems");
            }
        }
        #endregion
        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(name));
        }
        #endregion
        #region GenerateName
        public string GenerateName(Element element)
        {
            // Reading RuleItems here also builds the live collection and sets _rulesRead. An empty
            // rule list yields an empty string.
            if (RuleItems != null && RuleItems.Count > 0)
            {
                StringBuilder nameBuilder = new StringBuilder();
                foreach (INamingItem item in RuleItems)
                {
                    nameBuilder.Append(item.GetValue(element));
                }
                // Only the ends of the joined text are trimmed, not each part: values "A-" and "12
                // " give "A-12".
                return nameBuilder.ToString().Trim();
            }
            return "";
        }
        #endregion
        #region MoveDown
        [XmlIgnore]
        public ICommand MoveDown
        {
            get {
                if (_moveDown == null)
                {
                    // Created once on first read; the first lambda runs MoveItemDown, and the
                    // second supplies IsAnySelectedForMoveDown as the bool check.
                    _moveDown = new RelayCommandWithRS((param) => MoveItemDown(), (param) => IsAnySelectedForMoveDown(null)
                );
                }
                return _moveDown;
            }
            set { _moveDown = value; }
        }
        private ICommand _moveDown;
        #endregion
        #region MoveUp
        [XmlIgnore]
        public ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                {
                    // Same lazy pattern as MoveDown, pairing MoveItemUp with
                    // IsAnySelectedForMoveUp.
                    _moveUp = new RelayCommandWithRS((param) => MoveItemUp(), (param) => IsAnySelectedForMoveUp(null)
                );
                }
                return _moveUp;
            }
            set { _moveUp = value; }
        }
        private ICommand _moveUp;
        #endregion
        #region Add
        [XmlIgnore]
        public ICommand Add
        {
            get
            {
                if (_add == null)
                {
                    // Pairs AddItemToSelected with a check on the available pool's IsSelected
                    // flags.
                    _add = new RelayCommandWithRS((param) => AddItemToSelected(), (param) => IsAnySelectedInAvailable(null)
                );
                }
                return _add;
            }
            set { _add = value; }
        }
        private ICommand _add;
        #endregion
        #region Remove
        [XmlIgnore]
        public ICommand Remove
        {
            get
            {
                if (_remove == null)
                {
                    // Pairs RemoveItemFromSelected with a check on the rule list's
                    // IsSelectedSelected flags.
                    _remove = new RelayCommandWithRS((param) => RemoveItemFromSelected(), (param) => IsAnySelectedInSelected(null)
                );
                }
                return _remove;
            }
            set { _remove = value; }
        }
        private ICommand _remove;
        #endregion

        #region IsAnySelectedForMoveDown
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {

                // Rule-list selection uses IsSelectedSelected, kept apart from IsSelected, which
                // marks selection in the available pool. Only the first flagged item counts.
                INamingItem selected = RuleItems.FirstOrDefault(x => x.IsSelectedSelected == true);
                if (selected != null)
                {
                    // True unless the item is last: with three items, index 2 gives 2 < 2, which
                    // is false.
                    return (RuleItems.IndexOf(selected) < RuleItems.Count - 1);
                }
            }
            catch { }
            return false;
        }
        #endregion
        #region IsAnySelectedForMoveUp
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {

                INamingItem selected = RuleItems.FirstOrDefault(x => x.IsSelectedSelected == true);
                if (selected != null)
                {
                    // False for the first item, since it cannot move further up.
                    return (RuleItems.IndexOf(selected) != 0);
                }
            }
            catch { }
            return false;
        }
        #endregion
        #region IsAnySelectedInAvailable
        public bool IsAnySelectedInAvailable(object command)
        {
            try
            {
                return AvailableItems.Any(x => x.IsSelected == true);
            }
            catch { }
            return false;
        }
        #endregion
        #region IsAnySelectedInSelected
        public bool IsAnySelectedInSelected(object command)
        {
            try
            {
                return RuleItems.Any(x => x.IsSelectedSelected == true);
            }
            catch { }
            return false;
        }
        #endregion
        #region AddItemToSelected
        public void AddItemToSelected()
        {
            try
            {

                // First throws when nothing is flagged, and the empty catch then leaves both lists
                // unchanged.
                INamingItem selected = AvailableItems.First(x => x.IsSelected == true);
                if (selected != null)
                {
                    // The same instance moves from the pool to the end of the rule list, and its
                    // pool flag is cleared so it is not picked again.
                    RuleItems.Add(selected);
                    AvailableItems.Remove(selected);
                    selected.IsSelected = false;
                }
            }
            catch { }
        }
        #endregion
        #region RemoveItemFromSelected
        public void RemoveItemFromSelected()
        {
            try
            {
                // The same instance goes back to the end of the pool. Its IsSelectedSelected flag
                // is not cleared here.
                INamingItem selected = RuleItems.First(x => x.IsSelectedSelected == true);
                if (selected != null)
                {
                    RuleItems.Remove(selected);
                    AvailableItems.Add(selected);
                }
            }
            catch { }
        }
        #endregion
        #region MoveItemDown
        private void MoveItemDown()
        {
            try
            {
                INamingItem selected = RuleItems.First(x => x.IsSelectedSelected == true);
                if (selected != null)
                {
                    int index = RuleItems.IndexOf(selected);
                    // Post-increment: newIndex keeps the old position i and index becomes i + 1.
                    // The next lines therefore swap items i and i + 1; for example, selecting
                    // index 1 swaps positions 1 and 2.
                    int newIndex = index++;
                    INamingItem newSelected = RuleItems[newIndex];
                    RuleItems[newIndex] = RuleItems[index];
                    RuleItems[index] = newSelected;
                    // The swapped items are copied into a new collection, which is then assigned
                    // through the setter so PropertyChanged("RuleItems") fires and bindings pick
                    // up the new order.
                    TrulyObservableCollection<INamingItem> ruleItems = new TrulyObservableCollection<INamingItem>();

                    foreach (INamingItem item in RuleItems)
                    {
                        ruleItems.Add(item);
                    }
                    // Assigning null first makes the setter raise PropertyChanged twice; on the
                    // null pass, the synchronize step finds no collection and skips.
                    RuleItems = null;
                    RuleItems = ruleItems;
                    // Refreshes the private serialization list so it matches the new order.
                    _rules = (RuleItems.ToList<INamingItem>()).Cast<object>().ToList<object>();
                }
            }
            catch { }
        }
        #endregion
        #region MoveItemUp
        private void MoveItemUp()
        {
            try
            {

                INamingItem selected = RuleItems.First(x => x.IsSelectedSelected == true);
                if (selected != null)
                {
                    int index = RuleItems.IndexOf(selected);
                    // Post-decrement: newIndex keeps i and index becomes i - 1, so items i and i -
                    // 1 are swapped.
                    int newIndex = index--;
                    INamingItem newSelected = RuleItems[newIndex];
                    RuleItems[newIndex] = RuleItems[index];
                    RuleItems[index] = newSelected;
                    TrulyObservableCollection<INamingItem> ruleItems = new TrulyObservableCollection<INamingItem>();
                    foreach (INamingItem item in RuleItems)
                    {
                        ruleItems.Add(item);
                    }
                    // Same rebuild as in MoveItemDown: the setter fires PropertyChanged twice, and
                    // _rules is then refreshed to the new order.
                    RuleItems = null;
                    RuleItems = ruleItems;
                    _rules = (RuleItems.ToList<INamingItem>()).Cast<object>().ToList<object>();
                }
            }
            catch { }
        }
        #endregion
        #region SynchronizeSelectedWithAvailabale
        /// <summary>
        /// Matches items by GUID rather than by reference, so a rule item deserialized as a
        /// separate object still removes its counterpart from the pool. It does nothing until
        /// RuleItems has been read.
        /// </summary>
        public void SynchronizeSelectedWithAvailabale()
        {
            if (_rulesRead && _ruleItems != null)
            {
                foreach (INamingItem selected in _ruleItems)
                {
                    // Uses the field, not the property, since the AvailableItems getter calls back
                    // into this method.
                    INamingItem extracted = _availableItems.FirstOrDefault(x => x.GUID == selected.GUID);
                    if (extracted != null)
                    {
                        _availableItems.Remove(extracted);
                    }
                }
            }
        }
        #endregion

        #region Constructor
        public NamingRule()
        {
            // Starts with an empty rule list, so a new rule generates an empty name until items
            // are added.
            _rules = new List<object>();
            TrulyObservableCollection<INamingItem> _availableItems_ = new TrulyObservableCollection<INamingItem>();

            _availableItems_.Add(new CNCPartNameNI());
            _availableItems_.Add(new CNCPartNumberNI());
            // The cut-length item receives Revit's display label for the built-in structural frame
            // cut-length parameter.
            _availableItems_.Add(new CutLengthNI(LabelUtils.GetLabelFor(BuiltInParameter.STRUCTURAL_FRAME_CUT_LENGTH)));
            _availableItems_.Add(new FmSortMarkNI());
            _availableItems_.Add(new FmFramingMemberTypeNI());
            _availableItems_.Add(new FmModuleMarkNI());
            _availableItems_.Add(new FmHostSortMarkNI());
            _availableItems_.Add(new FramingMemberNI());
            _availableItems_.Add(new FramingMemberDescriptionNI());
            _availableItems_.Add(new ProjectNameNI());
            _availableItems_.Add(new ProjectNumberNI());
            _availableItems_.Add(new CommentsNI());
            // Every item type listed in the Rules XmlElement attributes is created once here, so
            // all twelve start available.
            _availableItems = _availableItems_;
        }
        #endregion
    }
}
