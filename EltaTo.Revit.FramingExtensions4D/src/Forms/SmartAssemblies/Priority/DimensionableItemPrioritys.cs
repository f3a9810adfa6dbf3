/*
 * Holds dimension ordering settings: a list of dimensionable item kinds, each with an on/off
 * switch, plus nested mark-comment and corner-joining settings. The Priority getter runs
 * AddRemovePriorities on every read, so commands, copies and lookups all see a normalized list.
 * MoveUp and MoveDown swap the selected entry with a neighbour and reassign the list to notify
 * bindings, while GetPriority hands consumers the reversed order. The smart-dimensions entry is
 * linked both ways: its OnOff changes reach SmartDimensionItemOnOffChangeCallback, and a
 * configuration view model can push its setting into OnOff.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.DimensionMarks;
using System.Xml.Serialization;
using EltaTo.WorkshopDrawings.TextNote;
using EltaTo.Revit.FramingExtensions4D.Classes.WorkShop.SmartViews;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public class DimensionableItemPrioritys: TextNoteGeneralSettingsBase,INotifyPropertyChanged
    {
        /// <summary>
        /// Created lazily on first read and cached; the setters let a caller replace them.
        /// </summary>
        System.Windows.Input.ICommand _moveDown;
        System.Windows.Input.ICommand _moveUp;

        /// <summary>
        /// Receives the smart-dimensions entry's new OnOff value once
        /// WireSmartDimensionOnOffChanged has attached the handler.
        /// </summary>
        [XmlIgnore]
        public Action<bool> SmartDimensionItemOnOffChangeCallback;
        private DimensionTypeConfigItem _dimensionTextNoteType = new DimensionTypeConfigItem();

        public DimensionTypeConfigItem DimensionTextNoteType
        {
            get { return _dimensionTextNoteType; }
            set
            {
                _dimensionTextNoteType = value;
            }
        }

        [XmlIgnore]
        public System.Windows.Input.ICommand MoveDown
        {
            get
            {
                // Can-execute disables the command when nothing is selected or the selection is
                // already last.
                if (_moveDown == null)
                    _moveDown = new Wpf.Extensions.Base.RelayCommandWithRS((param) => MoveItemDown(), (param) => IsAnySelectedForMoveDown(null));
                return _moveDown;
            }
            set { _moveDown = value; }
        }
        [XmlIgnore]
        public System.Windows.Input.ICommand MoveUp
        {
            get
            {
                if (_moveUp == null)
                    _moveUp = new Wpf.Extensions.Base.RelayCommandWithRS((param) => MoveItemUp(), (param) =>  IsAnySelectedForMoveUp(null));

                return _moveUp;
            }
            set { _moveUp = value; }
        }

        /// <summary>
        /// Only the first selected entry counts: true when its index is below Count - 1, so in a
        /// 5-entry list indexes 0 to 3 qualify. The argument is not read; an exception yields
        /// false.
        /// </summary>
        public bool IsAnySelectedForMoveDown(object command)
        {
            try
            {
                var item = Priority.Find(x => x.IsSelected);
                if (item != null)
                {
                    return Priority.IndexOf(item) < Priority.Count - 1;
                }
                else
                {
                    return false;
                }
            }
            catch { }
            return false;
        }

        /// <summary>
        /// True when the first selected entry has an index above 0; no selection or an exception
        /// gives false.
        /// </summary>
        public bool IsAnySelectedForMoveUp(object command)
        {
            try
            {
                var item = Priority.Find(x => x.IsSelected);
                if (item != null)
                {
                    return !(Priority.IndexOf(item) == 0);
                }
                else
                {
                    return false;
                }
            }
            catch { }
            return false;

        }
        private void MoveItemDown()
        {
            try
            {
                PriorityItemOnOff<DimensionableItemType> item = Priority.Find(x => x.IsSelected);

                if (item != null)
                {
                    var index = Priority.IndexOf(item);
                    // Post-increment keeps the original position in oldIndex and moves index to
                    // the next entry; with the selection at 2, entries 2 and 3 swap in the backing
                    // list.
                    var oldIndex = index++;
                    var selected = Priority[oldIndex];
                    priority[oldIndex] = priority[index];
                    priority[index] = selected;

                    var copy = new List<PriorityItemOnOff<DimensionableItemType>>(Priority);
                    // Assigning a new list, through null first, raises PropertyChanged twice so
                    // bound controls drop the old reference and re-read the reordered entries.
                    Priority = null;
                    Priority = copy;
                }
            }
            catch { }
        }

        private void MoveItemUp()
        {
            try
            {
                PriorityItemOnOff<DimensionableItemType> item = Priority.Find(x => x.IsSelected);
                if (item != null)
                {

                    var index = Priority.IndexOf(item);
                    // Post-decrement keeps the original position in oldIndex and moves index back
                    // one; with the selection at 2, entries 2 and 1 swap.
                    var oldIndex = index--;
                    var selected = Priority[oldIndex];
                    priority[oldIndex] = priority[index];
                    priority[index] = selected;

                    var copy = new List<PriorityItemOnOff<DimensionableItemType>>(Priority);
                    Priority = null;
                    Priority = copy;
                }
            }
            catch { }
        }

        private DimensionMarksVm markComments = new DimensionMarksVm();
        public DimensionMarksVm MarkComments
        {
            get { return markComments; }
            set 
            { 
                markComments = value;
                // Every assignment, including the one in GetCopy, re-syncs the selected marks with
                // the available ones; a null value throws here.
                markComments.SynchronizeSelectedWithAvailabale();
            }
        }

        /// <summary>
        /// Returns a reversed copy and leaves the stored order alone; for the default list,
        /// TotalDimenison comes first and CutOpeningByDepth last.
        /// </summary>
        public List<PriorityItemOnOff<DimensionableItemType>> GetPriority()
        {
            return Priority.AsEnumerable().Reverse().ToList();
        }

        private List<PriorityItemOnOff<DimensionableItemType>> priority = new List<PriorityItemOnOff<DimensionableItemType>>();
        public List<PriorityItemOnOff<DimensionableItemType>> Priority
        {
            get
            {
                AddRemovePriorities(priority);

                return priority;
            }
            set
            {
                priority = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reshapes the list in place: drops HostedElements, GravityPoint, HostedSteelElements and
        /// Rebar, then adds Grid and SmartDimensions when missing. A null or empty list is left as
        /// is, and a second run changes nothing more, which matters because the Priority getter
        /// calls it on every read.
        /// </summary>
        public static void AddRemovePriorities(List<PriorityItemOnOff<DimensionableItemType>> priority)
        {
            try
            {
                if (priority != null && priority.Count > 0)
                {
                    priority.RemoveAll(x => x.Item == DimensionableItemType.HostedElements);
                    priority.RemoveAll(x => x.Item == DimensionableItemType.GravityPoint);
                    priority.RemoveAll(x => x.Item == DimensionableItemType.HostedSteelElements);
                    priority.RemoveAll(x => x.Item == DimensionableItemType.Rebar);

                    if (priority.All(x => x.Item != DimensionableItemType.Grid))
                    {
                        try
                        {
                            // Grid goes just before TotalDimenison; without TotalDimenison,
                            // FindIndex gives -1, Insert throws and the catch leaves Grid out.
                            var indx = priority.FindIndex(x => x.Item == DimensionableItemType.TotalDimenison);
                            priority.Insert(indx, new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.Grid, true));
                        }
                        catch { }
                    }
                    if (priority.All(x => x.Item != DimensionableItemType.SmartDimensions))
                    {
                        try
                        {
                            var indx = priority.FindIndex(x => x.Item == DimensionableItemType.ClosedLoopHoles);
                            // SmartDimensions goes just before ClosedLoopHoles, or after it when
                            // ClosedLoopHoles is first: at index 2 the new entry takes 2, at 0 it
                            // takes 1. Without ClosedLoopHoles the -1 makes Insert throw and the
                            // catch skips it.
                            if (indx == 0)
                                indx = 1;
                            priority.Insert(indx, new PriorityItemOnOff<DimensionableItemType>(13, DimensionableItemType.SmartDimensions, true) { Quantity = false, DimensionName = "" });
                        }
                        catch { }
                    }
                }
            }
            catch { }
        }

        private JoinDimensionsInCorners _notePositioningSettings = new JoinDimensionsInCorners();
        public JoinDimensionsInCorners NotePositioningSettings
        {
            get { return _notePositioningSettings; }
            set
            {
                _notePositioningSettings = value;
            }
        }

        /// <summary>
        /// Leaves the list empty; XmlSerializer needs a parameterless constructor to create
        /// instances before filling properties.
        /// </summary>
        public DimensionableItemPrioritys() { }
        public DimensionableItemPrioritys(bool initDefault)
        {
            priority = InitDefautPriority();
        }

        /// <summary>
        /// Of the 13 default entries, normalizing removes Rebar, HostedSteelElements,
        /// HostedElements and GravityPoint, leaving 9; Grid and SmartDimensions are already there,
        /// so nothing is inserted.
        /// </summary>
        public static List<PriorityItemOnOff<DimensionableItemType>> InitDefautPriority()
        {
            var onOff = true;
            List<PriorityItemOnOff<DimensionableItemType>> priority = new List<PriorityItemOnOff<DimensionableItemType>>()
            {
                new PriorityItemOnOff<DimensionableItemType>(3,DimensionableItemType.Rebar,onOff),
                new PriorityItemOnOff<DimensionableItemType>(3,DimensionableItemType.CutOpeningByDepth,onOff),
                new PriorityItemOnOff<DimensionableItemType>(4,DimensionableItemType.CutOpeningNonStandart,onOff),
                new PriorityItemOnOff<DimensionableItemType>(6,DimensionableItemType.ClosedLoopHoles,onOff),
                new PriorityItemOnOff<DimensionableItemType>(7,DimensionableItemType.CutHole,onOff),
                new PriorityItemOnOff<DimensionableItemType>(9,DimensionableItemType.Openings,onOff),
                new PriorityItemOnOff<DimensionableItemType>(10,DimensionableItemType.SmartDimensions,onOff),
                new PriorityItemOnOff<DimensionableItemType>(11,DimensionableItemType.HostedSteelElements,onOff),
                new PriorityItemOnOff<DimensionableItemType>(12,DimensionableItemType.HostedElements,onOff),
                new PriorityItemOnOff<DimensionableItemType>(13,DimensionableItemType.HostedMasses,onOff),
                new PriorityItemOnOff<DimensionableItemType>(14,DimensionableItemType.GravityPoint,onOff),
                new PriorityItemOnOff<DimensionableItemType>(15,DimensionableItemType.Grid,onOff),
            };
            priority.Add(new PriorityItemOnOff<DimensionableItemType>(16, DimensionableItemType.TotalDimenison, onOff) { Quantity = false, DimensionName = "" });
            AddRemovePriorities(priority);

            return priority;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Memberwise clone, then own copies of the priority list, mark comments and note
        /// positioning settings, so edits to those parts of the copy leave the original untouched.
        /// </summary>
        public DimensionableItemPrioritys GetCopy()
        {
            var copy = (DimensionableItemPrioritys)this.MemberwiseClone();
            copy.Priority = GetPrioritiesCopy(this.Priority);
            copy.MarkComments = MarkComments.GetCopy();
            copy.NotePositioningSettings = NotePositioningSettings.GetCopy();
            return copy;
        }
        public List<PriorityItemOnOff<DimensionableItemType>> GetPrioritiesCopy(List<PriorityItemOnOff<DimensionableItemType>> original)
        {
            List<PriorityItemOnOff<DimensionableItemType>> copy = new List<PriorityItemOnOff<DimensionableItemType>>();
            foreach (var item in original)
            {
                copy.Add(item.GetCopy());
            }
            return copy;
        }

        /// <summary>
        /// Attaches SmartDimensionsItemOnPropertyChanged to the current smart-dimensions entry
        /// through EventHandlerUtils.MakeWeakSpecial, passing a lambda that detaches it. Reordering
        /// keeps the same entry instances, but after GetCopy or a new list the call must be
        /// repeated; each call adds another subscription.
        /// </summary>
        public void WireSmartDimensionOnOffChanged()
        {
            try
            {
                PriorityItemOnOff<DimensionableItemType> smartDimensionsItem = Priority.FirstOrDefault(x => x.Item == DimensionableItemType.SmartDimensions);
                if (smartDimensionsItem != null)
                {
                    smartDimensionsItem.PropertyChanged += Wpf.Extensions.EventsHandlers.EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(SmartDimensionsItemOnPropertyChanged, (h) => smartDimensionsItem.PropertyChanged -= h);
                }
            }
            catch { }
        }
        private void SmartDimensionsItemOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // OnOff's setter also announces two dependent properties; only the OnOff
                // notification is forwarded.
                if (e?.PropertyName == "OnOff")
                {
                    SmartDimensionItemOnOffChangeCallback?.Invoke((sender as PriorityItemOnOff<DimensionableItemType>).OnOff);
                }
            }
            catch { }
        }

        /// <summary>
        /// Pushes UseSmartDimensionCofiguration into the smart-dimensions entry. The inequality
        /// check means OnOff, its notifications and the wired callback fire only on a real change;
        /// a null argument or a missing entry does nothing.
        /// </summary>
        public void UseSmartDimensionsConfigurationChanged(Classes.Dimensions.SmartDimensionsIntegration.DisplayModelComboboxSmartDimensionsConfigurationsVm smartDimensions)
        {
            try
            {
                if (smartDimensions != null)
                {
                    PriorityItemOnOff<DimensionableItemType> smartDimensionsItem = Priority.FirstOrDefault(x => x.Item == DimensionableItemType.SmartDimensions);
                    if (smartDimensionsItem != null && smartDimensionsItem.OnOff != smartDimensions.UseSmartDimensionCofiguration)
                    {
                        smartDimensionsItem.OnOff = smartDimensions.UseSmartDimensionCofiguration;
                    }
                }
            }
            catch { }
        }
    }
}
