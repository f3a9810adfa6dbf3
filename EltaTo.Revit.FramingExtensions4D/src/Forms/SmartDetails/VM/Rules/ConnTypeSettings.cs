using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using Autodesk.Revit.DB;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.WorkShop;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartDetails.VM.Rules
{
    /// <summary>
    /// How a rule finds the elements connected to its host: the kind of connection, the side or
    /// join searched, the categories searched and how far. Lengths are in feet.
    /// </summary>
    public class ConnTypeSettings : INotifyPropertyChanged
    {
        ConnectionType _connectionType;
        ConnectionDirection _connectionDirection = ConnectionDirection.Top;
        ConnectionDirections _connectionDirections;
        List<BuiltInCategory> _categories = new List<BuiltInCategory>();

        public ConnectionType ConnectionType
        {
            get { return _connectionType; }
            set
            {
                _connectionType = value;
                OnPropertyChanged(nameof(ConnectionType));
            }
        }

        public ConnectionDirection ConnectionDirection
        {
            get { return _connectionDirection; }
            set
            {
                _connectionDirection = value;
                OnPropertyChanged(nameof(ConnectionDirection));
            }
        }

        /// <summary>
        /// The directions one rule searches; each becomes a rule of its own when the rules are
        /// expanded. When none were saved, the list holds the rule's direction.
        /// </summary>
        public ConnectionDirections ConnectionDirections
        {
            get { return _connectionDirections ?? (_connectionDirections = new ConnectionDirections(_connectionDirection)); }
            set
            {
                _connectionDirections = value;
                OnPropertyChanged(nameof(ConnectionDirections));
            }
        }

        public List<BuiltInCategory> Categories
        {
            get { return _categories; }
            set
            {
                _categories = value ?? new List<BuiltInCategory>();
                OnPropertyChanged(nameof(Categories));
            }
        }

        public ConnectToCategory ConnectToCategory { get; set; }

        public SearchProjectModelClass SearchingRuleClass { get; set; }

        public double MaximalSearchingDistance { get; set; } = 1.0;

        public LTJoinsConnectionSubtype LtJoinsConnectionSubtypeFilter { get; set; }

        public CutConnectedElementWithDetailType CutConnectedElementWithDetailType { get; set; }

        public bool PlaceDetailOnOppositeSideWhenLButt { get; set; }

        public bool DoNotPlaceDetailInPointIfAnotherDetailExists { get; set; }

        /// <summary>
        /// The family type that connected elements must be of, kept by unique id and by family and
        /// type name so that it is found again in another project; empty for any type.
        /// </summary>
        public string FamilySymboUID { get; set; }

        public string FamilyName { get; set; }

        public string FamilyTypeName { get; set; }

        [XmlIgnore]
        public SearchForCategoriesViewModel CategoriesVm { get; set; }

        [XmlIgnore]
        public SearchingRuleClassComboBoxVm SearchingRuleClassComboBoxVm => _searchingRuleClassComboBoxVm ?? (_searchingRuleClassComboBoxVm = new SearchingRuleClassComboBoxVm(this));

        private SearchingRuleClassComboBoxVm _searchingRuleClassComboBoxVm;

        [XmlIgnore]
        public ConfigurationCategoryVm ConnectionDirectionsVm { get; } = new ConfigurationCategoryVm();

        /// <summary>
        /// Replaces the direction, and the list of directions with that one direction.
        /// </summary>
        public void OverrideConnectionDirection(ConnectionDirection direction)
        {
            ConnectionDirection = direction;
            ConnectionDirections = new ConnectionDirections(direction);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
