/*
 * Pairs one join item definition with the serialized framing type it uses, and re-raises the
 * item's property changes through this object's own PropertyChanged event. The constructor and the
 * JoinItemDefinition setter both subscribe to the inner item, so listeners of this object also
 * hear changes made inside the item. The item's side width is read from the type's family symbol,
 * along the height or width depending on the item's Rotate90 flag.
 */
using System.Xml.Serialization;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations.LayeredTypes;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.Base;
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model
{
    public class CustomJoinItemWithType : BindableBase, ICmbBoxRevit
    {
        private ItemInJoinVm _joinItemDefinition = new ItemInJoinVm();

        public ItemInJoinVm JoinItemDefinition
        {
            get
            {
                return _joinItemDefinition;
            }
            set
            {
                SetProperty(ref _joinItemDefinition, value);
                AttachJoinedItemInnerPropertiesChangedEvent();
            }
        }

        private SerializedTypeByDepth _typeDefinition = new SerializedTypeByDepth();

        public SerializedTypeByDepth TypeDefinition
        {
            get { return _typeDefinition; }
            set { SetProperty(ref _typeDefinition, value); }
        }

        /// <summary>
        /// The combo-box view model is not serialized. The copy constructor does not copy it
        /// either, so each copy keeps its own fresh instance.
        /// </summary>
        private ComboBoxRevitVM _comboBoxRevitVmDataContext = new ComboBoxRevitVM();
        [XmlIgnore]
        public ComboBoxRevitVM ComboBoxRevitVMDataContext
        {
            get
            {
                return _comboBoxRevitVmDataContext;
            }
            set
            {
                SetProperty(ref _comboBoxRevitVmDataContext, value);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        // we have to pass the event from inner object to main object event
        public void JoinItemDefinitonInerPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards the inner item's sender rather than this object, keeping the original
            // property name. A null event-args value becomes a null name.
            PropertyChanged?.Invoke(sender, new PropertyChangedEventArgs(e?.PropertyName));
        }

        private void AttachJoinedItemInnerPropertiesChangedEvent()
        {
            if (JoinItemDefinition != null)
            {
                // Removing before adding keeps the handler subscribed only once when the same item
                // is assigned again.
                JoinItemDefinition.PropertyChanged -= JoinItemDefinitonInerPropertyChanged;
                JoinItemDefinition.PropertyChanged += JoinItemDefinitonInerPropertyChanged;
            }
        }

        /// <summary>
        /// Subscribes to the default item created by the field initializer. Without this, changes
        /// to that item would not be forwarded.
        /// </summary>
        public CustomJoinItemWithType()
        {
            AttachJoinedItemInnerPropertiesChangedEvent();
        }

        public CustomJoinItemWithType(CustomJoinItemWithType from) : this()
        {
            // Deep copies are made through the copy constructors, so the new object does not share
            // its type or item definition with `from`.
            TypeDefinition = new SerializedTypeByDepth(from.TypeDefinition);
            JoinItemDefinition = new ItemInJoinVm(from.JoinItemDefinition);
        }

        /// <summary>
        /// It takes height (H) or width (B) dimension of the framing element handling <see cref="ItemInJoinVm.Rotate90"/> switching axis around which dimension should be taken.
        /// </summary>
        public double GetItemSideWidth(Document doc, double currentLayerWidth)
        {
            // When JoinItemDefinition is null, Rotate90 is taken as false and the width (B) is
            // used. The layer width is passed on to the symbol lookup.
            return GetDimensionInLeftToRightAxis(TypeDefinition?.GetSymbol(doc, currentLayerWidth), JoinItemDefinition?.Rotate90 ?? false);
        }

        private static double GetDimensionInLeftToRightAxis(FamilySymbol fs, bool rotate90)
        {
            if (rotate90)
            {
                return FramingBeamUtils.GetH(fs);
            }
            else
            {
                return FramingBeamUtils.GetB(fs);
            }
        }
    }
}
