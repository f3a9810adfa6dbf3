/*
 * Adapts a SortElementsBySortMarkConfiguration for a WPF group box. Items passes straight through
 * to the model's list, while ComboboxSource, the header and the column caption are view-only and
 * excluded from XML. The constructor hooks each item's DisplayModel and applies the none rule to
 * all rows. Whenever any item's Id changes, every row is checked again: rows with id "-1" become
 * read-only and unselected, other rows become editable, and each row's Name is copied from the
 * matching combobox entry.
 */
using EltaTo.Common.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark.Numbering;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Wpf.Extensions.Base;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Mark.NumberingSetup.View.ViewModel
{
    public class SortElementsBySortMarkConfigurationVm : BindableBase
    {
        /// <summary>
        /// Items reads and writes this model's list directly, so edits made here change the saved
        /// configuration.
        /// </summary>
        readonly SortElementsBySortMarkConfiguration _model;
        
        private ObservableCollection<DisplayModel> _comboboxSource;
        private string _groupBoxHeaderDisplayName = FramingLocalizationUtils.GetString("globalCaptionFrameHostSortMark", "");

        /// <summary>
        /// Gets or sets the combobox source.
        /// </summary>
        [XmlIgnore]
        public ObservableCollection<DisplayModel> ComboboxSource
        {
            get => _comboboxSource;
            set => SetProperty(ref _comboboxSource, value);
        }

        /// <summary>
        /// Unlike ComboboxSource, this setter raises no change notification.
        /// </summary>
        [XmlIgnore]
        public string GroupBoxHeaderDisplayName { get => _groupBoxHeaderDisplayName; set => _groupBoxHeaderDisplayName = value; }

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        public System.Collections.Generic.List<PersistableConfigurationSelectItemModel> Items { get => _model.Items; set => _model.Items = value; }

        /// <summary>
        /// Gets or sets the display column caption.
        /// </summary>
        [XmlIgnore]
        public string DisplayColumnCaption { get; set; } = FramingLocalizationUtils.GetString("globalCaptionSortMarkConfig", "");

        /// <summary>
        /// Initializes a new instance of the SortElementsBySortMarkConfigurationVm class.
        /// </summary>
        public SortElementsBySortMarkConfigurationVm(SortElementsBySortMarkConfiguration model)
        {
            _model = model;

            // Only items present at construction get the handler; a list assigned later through
            // Items is not wired up.
            _model.Items.ForEach(x => x.Item.PropertyChanged += ItemPropertyChanged);
            _model.Items.ForEach(DoNotAllowToSelectNoneItems);
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only Id changes matter, so Name updates made by SyncNameWithId do not re-enter this
            // path.
            if (e.PropertyName == "Id")
            {
                // Every row is revisited, not only the sender, and the none check runs before the
                // name sync. ComboboxSource must be set by now, because FirstOrDefault on a null
                // source throws.
                _model.Items.ForEach(DoNotAllowToSelectNoneItems);
                _model.Items.ForEach(SyncNameWithId);
            }
        }

        /// <summary>
        /// Changes flags only on transitions. A real id only clears IsReadOnly and never selects
        /// the row; for example, an Id going from "-1" to "3" makes the row editable but leaves
        /// IsSelected false.
        /// </summary>
        private void DoNotAllowToSelectNoneItems(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel)
        {
            if (persistableConfigurationSelectItemModel != null)
            {
                if (persistableConfigurationSelectItemModel.Item.Id == "-1")
                {
                    if (!persistableConfigurationSelectItemModel.IsReadOnly)
                    {
                        persistableConfigurationSelectItemModel.IsReadOnly = true;
                        persistableConfigurationSelectItemModel.IsSelected = false;
                    }
                }
                else
                {
                    if (persistableConfigurationSelectItemModel.IsReadOnly)
                    {
                        persistableConfigurationSelectItemModel.IsReadOnly = false;
                    }
                }
            }
        }

        private void SyncNameWithId(PersistableConfigurationSelectItemModel persistableConfigurationSelectItemModel)
        {
            // Rows whose Id has no match in ComboboxSource keep their current Name.
            DisplayModel result = ComboboxSource.FirstOrDefault(x => x.Id == persistableConfigurationSelectItemModel.Item.Id);
            if (result != null)
            {
                persistableConfigurationSelectItemModel.Item.Name = result.Name;
            }
        }
    }
}
