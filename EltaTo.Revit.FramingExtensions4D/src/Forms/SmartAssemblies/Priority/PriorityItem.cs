/*
 * Defines the entries of the dimension priority lists: PriorityItem pairs a numeric priority with
 * an item, and PriorityItemOnOff adds an on/off switch, UI selection, note options, a suffix
 * parameter and derived flags that WPF bindings read. The derived flags parse Item's text back
 * into DimensionableItemType, so they only reflect the item when T holds values with those names.
 * Most PriorityItemOnOff setters raise PropertyChanged for themselves and for dependent flags.
 */
using System;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Forms.MarkupExtensions;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.Priority
{
    public class PriorityItem<T>
    {
        private int _priority;
        public int Priority
        {
            get { return _priority; }
            set { _priority = value; }
        }

        private T _item;
        public T Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public PriorityItem()
        {
        }

        public PriorityItem(int priority, T item)
        {
            _priority = priority;
            _item = item;
        }
    }
    public class PriorityItemOnOff<T> : PriorityItem<T>, INotifyPropertyChanged
    {
        /// <summary>
        /// Written as the xml:space="preserve" attribute from the W3C XML namespace, which tells
        /// XML readers to keep whitespace in the element's text as is.
        /// </summary>
        [XmlAttribute(AttributeName = "xml:space", Namespace = "http://www.w3.org/XML/1998/namespace")]
        public string Space = "preserve";

        private bool _onOff;
        public bool OnOff
        {
            get
            {
                return _onOff;
            }
            set
            {
                _onOff = value;
                OnPropertyChanged();
                // The dependent flags are announced too so bindings on them refresh.
                OnPropertyChanged(nameof(CreateDimensionWithSingleHostSideReference));
                OnPropertyChanged(nameof(IsShortDimensionEnabled));
            }
        }
        private bool _isSelected;
        [XmlIgnore]
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged();
            }
        }
        private bool _isEnabled = true;
        /// <summary>
        /// Unlike the other flags, setting this raises no PropertyChanged.
        /// </summary>
        [XmlIgnore]
        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
            }
        }

        [XmlIgnore]
        public bool IsValidForParameters
        {
            get
            {
                try
                {
                    // Item's name is parsed as DimensionableItemType; a name that does not parse,
                    // or a null Item, throws and the catch returns true.
                    DimensionableItemType newConv = (DimensionableItemType)Enum.Parse(typeof(DimensionableItemType), Item.ToString());
                    switch (newConv)
                    {
                        case DimensionableItemType.HostedElements:
                        case DimensionableItemType.Rebar:
                        case DimensionableItemType.TotalDimenison:
                        case DimensionableItemType.HostedSteelElements: return true;
                    }
                    // Openings and closed-loop holes, as classified by DimensionableItemTypeUtils,
                    // defer to CreateDimensionWithSingleHostSideReference; every other kind
                    // returns false.
                    if (DimensionableItemTypeUtils.IsOpeningOrClosedLoopHole(newConv))
                    {
                        return CreateDimensionWithSingleHostSideReference;
                    }
                    return false;

                }
                catch { }
                return true;
            }
        }

        [XmlIgnore]
        public bool IsTextNoteQuantityEnabled
        {
            get
            {
                try
                {
                    var newConv = (DimensionableItemType)Enum.Parse(typeof(DimensionableItemType), Item.ToString());
                    // Only SmartDimensions disables the quantity option, matching the default list
                    // where that entry starts with Quantity off; an unparsable name gives true.
                    return newConv != DimensionableItemType.SmartDimensions;
                }
                catch { }
                return true;
            }
        }


        /// <summary>
        /// Defaults to the INVALID parameter entry; GetCopy gives each copy its own Suffix.
        /// </summary>
        private CustomBuiltinParameterItem suffix = new CustomBuiltinParameterItem(CustomBuiltInParameters.INVALID);
        public CustomBuiltinParameterItem Suffix
        {
            get { return suffix; }
            set { suffix = value; }
        }

        private bool _createNote = true;
        public bool CreateNote
        {
            get { return _createNote; }
            set
            {
                _createNote = value;
                OnPropertyChanged();
            }
        }

        private bool _quantity = true;
        public bool Quantity
        {
            get { return _quantity; }
            set
            {
                _quantity = value;
                OnPropertyChanged();
            }
        }

        private string _dimensionName;
        public string DimensionName
        {
            get
            {
                // Only null is replaced, with the localized name of Item, and the result is
                // cached; an empty string set by the defaults stays empty.
                if (_dimensionName == null)
                {
                    _dimensionName = MultilangEnumerationConv.GetMultilanguageString(Item);
                }
                return _dimensionName;
            }
            set
            {
                _dimensionName = value;
            }
        }
        private bool _createDimensionWithSingleHostSideReference;
        public bool CreateDimensionWithSingleHostSideReference
        {
            get
            {
                return false;
            }
            set
            {
                _createDimensionWithSingleHostSideReference = value;
                // Also announces IsValidForParameters, which reads this property for openings and
                // closed-loop holes.
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsValidForParameters));
            }
        }
        [XmlIgnore]
        public bool IsShortDimensionEnabled
        {
            get
            {
                var newConv = true;
                // Items of any other type report true. Otherwise the name is parsed back and the
                // flag needs both OnOff and DimensionableItemTypeUtils.IsShortDiemnsionEnabled to
                // be true.
                if (Item is DimensionableItemType)
                {
                    Enum.TryParse<DimensionableItemType>(Item.ToString(), true, out var dimType);
                    newConv = OnOff && DimensionableItemTypeUtils.IsShortDiemnsionEnabled(dimType);
                }

                return newConv;
            }
        }
        public PriorityItemOnOff() { }

        /// <summary>
        /// Sets OnOff through its field, so constructing raises no PropertyChanged.
        /// </summary>
        public PriorityItemOnOff(int priority, T item, bool onOff) : base(priority, item)
        {

            _onOff = onOff;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged([CallerMemberName] string name = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        /// <summary>
        /// Memberwise clone with its own Suffix copy; IsSelected, OnOff and the cached
        /// DimensionName carry over.
        /// </summary>
        public PriorityItemOnOff<T> GetCopy()
        {
            var copy = (PriorityItemOnOff<T>)this.MemberwiseClone();
            copy.Suffix = Suffix.GetCopy();
            return copy;
        }
    }
}
