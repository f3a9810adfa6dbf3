using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.Model.Configurations;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Tabs
{
    /// <summary>
    /// What a rule inserts and how: the detail type (kept by unique id and by family and type
    /// name, so it is found again in another project), its category, flips and cuts.
    /// Lengths are in feet.
    /// </summary>
    public class DetailSettings : INotifyPropertyChanged
    {
        /// <summary>
        /// The document the smart details screens work on.
        /// </summary>
        [XmlIgnore]
        public static Document doc { get; set; }

        ElementId _familySymbolId = ElementId.InvalidElementId;
        SelectCategory _selectCategory;
        bool _insertDetails;

        public bool InsertDetails
        {
            get { return _insertDetails; }
            set
            {
                _insertDetails = value;
                OnPropertyChanged(nameof(InsertDetails));
            }
        }

        public SelectCategory SelectCategory
        {
            get { return _selectCategory; }
            set
            {
                _selectCategory = value;
                OnPropertyChanged(nameof(SelectCategory));
            }
        }

        /// <summary>
        /// The detail type in the current document; not saved: it is found again from
        /// <see cref="FamilySymboUID"/> and the names.
        /// </summary>
        [XmlIgnore]
        public ElementId FamilySymbolId
        {
            get { return _familySymbolId; }
            set
            {
                _familySymbolId = value ?? ElementId.InvalidElementId;
                OnPropertyChanged(nameof(FamilySymbolId));
            }
        }

        public string FamilySymboUID { get; set; }

        public string FamilyName { get; set; }

        public string FamilyTypeName { get; set; }

        /// <summary>
        /// Which family types of the connected elements the rule reacts to.
        /// </summary>
        public ConnectionFamilyTypeFilter Filter { get; set; } = new ConnectionFamilyTypeFilter();

        public LineBasedElementPlacementType LineElementPlacementType { get; set; }

        public GeometryCutJoinType GeometryCutJoinType { get; set; }

        public bool ReverseBeam { get; set; }

        public bool FlipHand { get; set; }

        public bool FlipFacing { get; set; }

        public bool FlipWorkPlane { get; set; }

        public bool FlipByProject { get; set; }

        public bool JoinIntoSystem { get; set; }

        public double MaxGap { get; set; }

        public bool ShowLaterVersion { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
