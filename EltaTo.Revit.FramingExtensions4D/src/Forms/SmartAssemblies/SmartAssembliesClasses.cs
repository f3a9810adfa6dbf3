/*
 * Holds the settings models behind a smart-assemblies window: the per-row rebar dimensioning
 * options, the tag settings and the cut-sorter position filters. Each settings class raises
 * PropertyChanged for WPF binding, and several setters enforce dependencies between options by
 * clearing or disabling dependent flags when a controlling option is turned off. AllowRebars
 * groups one rebar type filter and several dimensioning settings objects, and its GetCopy gives
 * the copy its own instances of each of them. SettingsVMBase writes a configuration to an XML file
 * in the dimensioning configuration folder, and TagSettingsVM fills two tag pairs from the
 * categories and tag templates of a Revit document. The comparer and CutSorterConfigItem work on
 * position flag values to select matching positions and to remove duplicate filters.
 */
using EltaTo.Common.Model;
using EltaTo.Repository.Configuration;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;

namespace EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies
{
    using EltaTo.Repository.Configuration;
    using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions;
    using EltaTo.Revit.FramingExtensions4D.Classes.Dimensions.SmartDimensionsIntegration;
    using EltaTo.Wpf.Extensions.Base;
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Data.Common;
    using System.IO;
    using System.Xml.Serialization;
    using Autodesk.Revit.DB;
    using EltaTo.Utilities.Extensions;
    using EltaTo.Utilities.EnumUtils;
    using Ac.Mui;

    /// <summary>
    /// Row in window which handles allowing smart rebars and their dimensions
    /// </summary>
    public class AllowRebars : System.ComponentModel.INotifyPropertyChanged, IUseSmartDimensionsSettings
    {

        /// <summary>
        /// Starts as the "none" entry with a localized label, so a new row has a configuration
        /// object rather than null before anything is chosen.
        /// </summary>
        public ConfigurationNameAndGuid SmartDimensionsConfiguration { get; set; } =
        ConfigurationNameAndGuid.GetNone(Localization.GetString("cNone"));
        public bool UseSmartDimensionCofiguration { get; set; }
        /// <summary>
        /// Excluded from XML serialization; the combobox view model is always rebuilt in code, in
        /// the constructor and again in GetCopy, bound to its owning row.
        /// </summary>
        [XmlIgnore]
        public DisplayModelComboboxSmartDimensionsConfigurationsVm DimensionsComboboxVm
        {
            get
            {
                return _dimensionsComboboxVm;
            }
            set
            {
                _dimensionsComboboxVm = value;
            }
        }

        private DisplayModelComboboxSmartDimensionsConfigurationsVm _dimensionsComboboxVm;
        [XmlIgnore]
        public RelayCommand EditCommand { get; private set; }
        /// <summary>
        /// Both the combobox view model and the edit command are created bound to this instance,
        /// which is why GetCopy has to recreate them for the copy.
        /// </summary>
        public AllowRebars()
        {
            this.DimensionsComboboxVm = new DisplayModelComboboxSmartDimensionsConfigurationsVm(this);
            EditCommand = new RelayCommand(ExecuteEditCommand);
        }

        /// <summary>
        /// Use this to initialize dimensions combobox
        /// </summary>
        /// <param name="smartDimensionsTemplates"></param>
        public void SetAllTemplates(IEnumerable<DisplayModel<ConfigurationNameAndGuid>> smartDimensionsTemplates)
        {
            // The sequence is copied into a new ObservableCollection when this is called, so later
            // changes to the caller's sequence do not reach the combobox, and any previous item
            // list is replaced as a whole.
            this.DimensionsComboboxVm.AvailableItems = new ObservableCollection<DisplayModel<ConfigurationNameAndGuid>>(smartDimensionsTemplates);
        }




        /// <summary>
        /// Opens the dimensioning configuration window with the current configuration name, or null
        /// when no configuration is set. It then reloads the available configurations from the
        /// repository, and selects the configuration that was last chosen in the window if it
        /// differs from the current one.
        /// </summary>
        void ExecuteEditCommand(object obj)
        {
            string lastSelectedConfigurationName;
            FramingAssemblyDimensionConfigurationsShower shower = new FramingAssemblyDimensionConfigurationsShower();
            shower.ShowDimensioningConfigWindow(false, SmartDimensionsConfiguration?.ConfigurationName, out lastSelectedConfigurationName);
            // The list is reloaded before the lookup below, so a configuration created or renamed
            // in the window can be found and selected; the reload happens even when the selection
            // stays the same.
            SetAllTemplates(SmartDimensionsInSmartAssembliesConfigurationRepository.LoadAvailableConfigurations());
            if (SmartDimensionsConfiguration?.ConfigurationName != lastSelectedConfigurationName)
            {
                // Matching is by display name; when no item has that name, the current selection
                // is left unchanged.
                var found = DimensionsComboboxVm.AvailableItems.FirstOrDefault(x => x.Name == lastSelectedConfigurationName);
                if (found != null)
                {
                    DimensionsComboboxVm.CurrentItem = found.Value;
                }
            }
        }

        /// <summary>
        /// A new row starts with every rebar category enabled in the filter, because all four of
        /// the filter's fields default to true.
        /// </summary>
        private RebarTypeFilter _DimensionREinforcementCategoriesAndTypes = new RebarTypeFilter();
        public RebarTypeFilter DimensionReinforcementCategoriesAndTypes
        {
            get
            {
                return _DimensionREinforcementCategoriesAndTypes;
            }
            set
            {
                _DimensionREinforcementCategoriesAndTypes = value;
                OnPropertyChanged(nameof(DimensionReinforcementCategoriesAndTypes));
            }
        }

        /// <summary>
        /// Common settings of positiong dimensions between host element and rebars
        /// </summary>
        private RebarPossitioningSettings _CommonDimensioningInView = new RebarPossitioningSettings();
        /// <summary>
        /// Common settings of positiong dimensions between two between host element and rebars
        /// </summary>
        public RebarPossitioningSettings CommonDimensioningInView
        {
            get { return _CommonDimensioningInView; }
            set { _CommonDimensioningInView = value; }
        }


        private RebarsBarDimensioningSettings _parallelToViewPlane = new RebarsBarDimensioningSettings();
        public RebarsBarDimensioningSettings ParallelToViewPlane
        {
            get
            {
                return _parallelToViewPlane;
            }
            set
            {
                _parallelToViewPlane = value;
                OnPropertyChanged(nameof(ParallelToViewPlane));
            }
        }

        private RebarsBarDimensioningSettings _perpendicularToViewPlane = new RebarsBarDimensioningSettings();
        public RebarsBarDimensioningSettings PerpendicularToViewPlane
        {
            get
            {
                return _perpendicularToViewPlane;
            }
            set
            {
                _perpendicularToViewPlane = value;
                OnPropertyChanged(nameof(PerpendicularToViewPlane));
            }
        }

        private RebarsBarDimensioningSettings _parallelBarSetsInView = new RebarsBarDimensioningSettings();
        public RebarsBarDimensioningSettings ParallelBarSetsInView
        {
            get
            {
                return _parallelBarSetsInView;
            }
            set
            {
                _parallelBarSetsInView = value;
                OnPropertyChanged(nameof(ParallelBarSetsInView));
            }
        }

        private RebarsStraightBarDimensioningSettings _singleBarInView = new RebarsStraightBarDimensioningSettings();
        public RebarsStraightBarDimensioningSettings SingleBarInView
        {
            get
            {
                return _singleBarInView;
            }
            set
            {
                _singleBarInView = value;
                OnPropertyChanged(nameof(SingleBarInView));
            }
        }

        bool _dimensionSingleRebar;

        /// <summary>
        /// The five direction and single-bar flags are marked XmlIgnore, so they are not written to
        /// or read from the saved configuration and start as false after loading.
        /// </summary>
        [XmlIgnore]
        public bool DimensionSingleRebar
        {
            get
            {
                return _dimensionSingleRebar;
            }
            set
            {
                _dimensionSingleRebar = value;
                OnPropertyChanged(nameof(DimensionSingleRebar));
            }
        }

        bool _horizontalPerpendicularToView;

        [XmlIgnore]
        public bool HorizontalPerpendicularToView
        {
            get
            {
                return _horizontalPerpendicularToView;
            }
            set
            {
                _horizontalPerpendicularToView = value;
                OnPropertyChanged(nameof(HorizontalPerpendicularToView));
            }
        }

        bool _verticalPerpendicularToView;

        [XmlIgnore]
        public bool VerticalPerpendicularToView
        {
            get
            {
                return _verticalPerpendicularToView;
            }
            set
            {
                _verticalPerpendicularToView = value;
                OnPropertyChanged(nameof(VerticalPerpendicularToView));
            }
        }

        bool _horizontalParallelToView;

        [XmlIgnore]
        public bool HorizontalParallelToView
        {
            get
            {
                return _horizontalParallelToView;
            }
            set
            {
                _horizontalParallelToView = value;
                OnPropertyChanged(nameof(HorizontalParallelToView));
            }
        }

        bool _verticalParallelToView;

        [XmlIgnore]
        public bool VerticalParallelToView
        {
            get
            {
                return _verticalParallelToView;
            }
            set
            {
                _verticalParallelToView = value;
                OnPropertyChanged(nameof(VerticalParallelToView));
            }
        }


        /// <summary>
        /// UI
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Make sure to also make copies of nested objects!
        /// </summary>
        public AllowRebars GetCopy()
        {
            // MemberwiseClone first copies every field, including the references to the nested
            // settings objects; the lines below replace each of these references so the copy does
            // not share them with the original.
            var newOne = (AllowRebars)this.MemberwiseClone();
            // A combobox view model built for the copy, given the same item list when one exists,
            // so a selection made on the copy acts on the copy and not on the original row.
            newOne.DimensionsComboboxVm = new DisplayModelComboboxSmartDimensionsConfigurationsVm(newOne);
            if (DimensionsComboboxVm?.AvailableItems != null)
                newOne.SetAllTemplates(DimensionsComboboxVm.AvailableItems);
            // The command is rebound so that executing it on the copy runs the copy's
            // ExecuteEditCommand.
            newOne.EditCommand = new RelayCommand(newOne.ExecuteEditCommand);

            // Each nested settings object is replaced by its own GetCopy result; these setters
            // also raise PropertyChanged on the copy.
            newOne.DimensionReinforcementCategoriesAndTypes = DimensionReinforcementCategoriesAndTypes.GetCopy();
            newOne.CommonDimensioningInView = CommonDimensioningInView.GetCopy();
            newOne.ParallelToViewPlane = ParallelToViewPlane.GetCopy();
            newOne.PerpendicularToViewPlane = PerpendicularToViewPlane.GetCopy();
            newOne.ParallelBarSetsInView = ParallelBarSetsInView.GetCopy();
            newOne.SingleBarInView = SingleBarInView.GetCopy();

            return newOne;
        }

    }


    /// <summary>
    /// Rules of calculation of default position of rebar dimensions between host element and edge rebars
    /// </summary>
    public class PositioningSettings:System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Positioning rule
        /// </summary>
        public FreeDimensionPositioningRule PositionRule { get; set; }

        /// <summary>
        /// Measure depth of element in dimension setss between edge rebars and host
        /// element.
        /// </summary>
        public bool MeasureDepth { get; set; }


        /// <summary>
        /// Defaults: only total dimension, geometry lines first and grouping by type are on,
        /// measuring only position is off; PositionRule and MeasureDepth are auto-properties that
        /// raise no change notification.
        /// </summary>
        private bool _onlyTotalDimension = true;
        /// <summary>
        /// Only total dimension, will be measured between host element and edge rebar
        /// </summary>
        public bool OnlyTotalDimension
        {
            get
            {
                return _onlyTotalDimension;
            }
            set
            {
                _onlyTotalDimension = value;
                // The property name is passed as a string literal here, so renaming the property
                // also needs this string changed or bound controls stop refreshing.
                OnPropertyChanged("OnlyTotalDimension");
            }
        }

        private bool _linesInGeometryArePriority = true;
        /// <summary>
        /// If linked line(s) exist in host element geometry reading, then use those
        /// instead of using depth and width parameters
        /// </summary>
        public bool LinesInGeometryArePriority
        {
            get
            {
                return _linesInGeometryArePriority;
            }
            set
            {
                _linesInGeometryArePriority = value;
                OnPropertyChanged("LinesInGeometryArePriority");
            }
        }

        private bool _measureOnlyPosition;
        /// <summary>
        /// Measure distance in one direction only. If false, then the measure from the host
        /// element extends outside of the host element
        /// </summary>
        public bool MeasureOnlyPosition
        {
            get
            {
                return _measureOnlyPosition;
            }
            set
            {
                _measureOnlyPosition = value;
                OnPropertyChanged("MeasureOnlyPosition");
            }
        }

        private bool _groupDimensionsByType = true;
        /// <summary>
        /// If in one view is dimensioning more then one rebar shape type (standart,
        /// stirrup or ties). They can be derugated, based on those types and have different settings.
        /// </summary>
        public bool GroupDimensionsByType
        {
            get
            {
                return _groupDimensionsByType;
            }
            set
            {
                _groupDimensionsByType = value;
                OnPropertyChanged("GroupDimensionsByType");
            }
        }




        public PositioningSettings()
        {
            

        }


        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// Limits on how far rebar dimensions may sit from the host element faces, stored separately
    /// for the vertical and the horizontal direction and also exposed as one combined value and one
    /// combined switch for the UI.
    /// </summary>
    public class RebarPossitioningSettings : System.ComponentModel.INotifyPropertyChanged
    {
        private RebarDimensionPositioningRules _PositioningRule;
        public RebarDimensionPositioningRules PositioningRule
        {
            get { return _PositioningRule; }
            set { _PositioningRule = value; OnPropertyChanged(nameof(PositioningRule)); }
        }


        public RebarPossitioningSettings() : base()
        {

        }
        bool _UseMaximumVerticalDistanceToHostElementFaces;
        double _MaximumVerticalDistanceToHostElementFaces;
        bool _UseMaximumHorizontalDistanceToHostElementFaces;
        double _MaximumHorizontalDistanceToHostElementFaces;

        /// <summary>
        /// The combined value is not serialized; it is read as the larger of the two stored
        /// distances and written to both. For example, vertical 0.5 and horizontal 1.2 read as 1.2,
        /// and setting 0.8 makes both 0.8.
        /// </summary>
        [XmlIgnore]
        public double MaxDistance
        {
            get
            {
                // Reading goes through the public properties while writing goes straight to the
                // fields, so each of the two distances keeps its own value until the combined
                // property is set.
                return Math.Max(MaximumVerticalDistanceToHostElementFaces, MaximumHorizontalDistanceToHostElementFaces);
            }
            set
            {
                _MaximumVerticalDistanceToHostElementFaces = value;
                _MaximumHorizontalDistanceToHostElementFaces = value;
                OnPropertyChanged(nameof(MaxDistance));
            }
        }
        /// <summary>
        /// Reads true when either direction's limit is switched on, and setting it switches both
        /// directions to the same value; like MaxDistance, it is not serialized.
        /// </summary>
        [XmlIgnore]
        public bool UseMaxDistance
        {
            get
            {
                return (UseMaximumVerticalDistanceToHostElementFaces || UseMaximumHorizontalDistanceToHostElementFaces);
            }
            set
            {
                _UseMaximumVerticalDistanceToHostElementFaces = value;
                _UseMaximumHorizontalDistanceToHostElementFaces = value;
                OnPropertyChanged(nameof(UseMaxDistance));
            }
        }
        /// <summary>
        /// These four per-direction properties are the serialized form of the limits, and their
        /// setters raise no PropertyChanged, so UI bound to MaxDistance or UseMaxDistance is not
        /// refreshed when they change.
        /// </summary>
        public double MaximumVerticalDistanceToHostElementFaces
        {
            get
            {
                return _MaximumVerticalDistanceToHostElementFaces;
            }
            set
            {
                _MaximumVerticalDistanceToHostElementFaces = value;
            }
        }
        public bool UseMaximumVerticalDistanceToHostElementFaces
        {
            get
            {
                return _UseMaximumVerticalDistanceToHostElementFaces;
            }
            set
            {
                _UseMaximumVerticalDistanceToHostElementFaces = value;
            }
        }
        public double MaximumHorizontalDistanceToHostElementFaces
        {
            get
            {
                return _MaximumHorizontalDistanceToHostElementFaces;
            }
            set
            {
                _MaximumHorizontalDistanceToHostElementFaces = value;
            }
        }
        public bool UseMaximumHorizontalDistanceToHostElementFaces
        {
            get
            {
                return _UseMaximumHorizontalDistanceToHostElementFaces;
            }
            set
            {
                _UseMaximumHorizontalDistanceToHostElementFaces = value;
            }
        }
        /// <summary>
        /// UI
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// A field-by-field copy; subscribers to PropertyChanged are copied along with the other
        /// fields.
        /// </summary>
        public RebarPossitioningSettings GetCopy()
        {
            return (RebarPossitioningSettings)this.MemberwiseClone();
        }
    }


    /// <summary>
    /// Settings about Rebar bars element category with its type 
    /// (Rebar, Area reinforcement and path reinforcement)
    /// </summary>
    public class RebarsBarDimensioningSettings : System.ComponentModel.INotifyPropertyChanged
    {
        public RebarsBarDimensioningSettings() : base()
        {

        }
        /// <summary>
        /// All three direction flags and the host-face flag start as false.
        /// </summary>
        bool _horizontal;
        bool _diagonal;
        bool _vertical;
        bool _includeHostElementFaces;

        /// <summary>
        /// Include position of host element faces
        /// </summary>
        public bool IncludeHostElementFaces
        {
            get
            {
                return _includeHostElementFaces;
            }
            set
            {
                _includeHostElementFaces = value;
                OnPropertyChanged(nameof(IncludeHostElementFaces));
            }
        }

        /// <summary>
        /// Starts as true in this class; the straight-bar subclass sets it again in its constructor
        /// from the direction flags.
        /// </summary>
        bool _IncludeHostElementFacesEnabled = true;
        /// <summary>
        /// Can this setting be enabled.
        /// </summary>
        [XmlIgnore]
        public bool IncludeHostElementFacesEnabled
        {
            get { return _IncludeHostElementFacesEnabled; }
            set { _IncludeHostElementFacesEnabled = value; OnPropertyChanged(nameof(IncludeHostElementFacesEnabled)); }
        }


        /// <summary>
        /// Not serialized; derived from the three direction flags and true when at least one of
        /// them is set.
        /// </summary>
        [XmlIgnore] 
        public bool DistancesBetweenRebars 
        {
            get
            {
                if(this.Horizontal || this.Vertical || this.Diagonal)
                {
                    return true;
                }
                return false;
            }
            set
            {
                // Only Horizontal and Vertical are written here; Diagonal keeps its value, so
                // after setting false with Diagonal on, the getter still returns true.
                Horizontal = Vertical = value;

                // Host faces can only be included while distances between rebars are measured, so
                // turning distances off also clears the host-face option before it is disabled.
                if (!value)
                {
                    this.IncludeHostElementFaces = false;
                }
                IncludeHostElementFacesEnabled = value;

                OnPropertyChanged(nameof(DistancesBetweenRebars));
            }
        }

        public bool Horizontal
        {
            get { return _horizontal; }
            set { _horizontal = value; OnPropertyChanged(nameof(Horizontal)); }
        }

        public bool Vertical
        {
            get { return _vertical; }
            set { _vertical = value; OnPropertyChanged(nameof(Vertical)); }
        }

        public bool Diagonal
        {
            get { return _diagonal; }
            set { _diagonal = value; OnPropertyChanged(nameof(Diagonal)); }
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        public RebarsBarDimensioningSettings GetCopy()
        {
            return (RebarsBarDimensioningSettings)this.MemberwiseClone();
        }
    }


    /// <summary>
    /// Settings about straight Rebar bars element category with its type 
    /// (Rebar, Area reinforcement and path reinforcement)
    /// </summary>
    public class RebarsStraightBarDimensioningSettings:RebarsBarDimensioningSettings
    {
        /// <summary>
        /// Defaults to 3 through its backing field.
        /// </summary>
        public double DistanceFromElementFactor
        {
            get { return _distanceFromElementFactor; }
            set { _distanceFromElementFactor = value; OnPropertyChanged(nameof(DistanceFromElementFactor));
            }
        }

        bool _putDimensionOnStraigthBarOutsideHostFaces;
        double _distanceFromElementFactor = 3;
        bool _putDimensionOnStraigthBarEnabled;

        public bool PutDimensionOnStraigthBarEnabled
        {
            get { return _putDimensionOnStraigthBarEnabled; }
            set
            {
                _putDimensionOnStraigthBarEnabled = value;
                OnPropertyChanged(nameof(PutDimensionOnStraigthBarEnabled));
            }
        }

        public bool PutDimensionOnStraigthBarOutsideHostFaces
        {
            get
            {
                return _putDimensionOnStraigthBarOutsideHostFaces;
            }
            // Putting dimensions outside the host faces controls whether the host-face option can
            // be used; when it is turned off, the host-face option is also cleared so it is never
            // left on while disabled.
            set
            {
                _putDimensionOnStraigthBarOutsideHostFaces = value;
                IncludeHostElementFacesEnabled = value;
                if (!value)
                {
                    this.IncludeHostElementFaces = false;
                }
                OnPropertyChanged(nameof(PutDimensionOnStraigthBarOutsideHostFaces));
            }
        }

        /// <summary>
        /// The instance listens to its own change events so that changes to Horizontal or Vertical
        /// keep the straight-bar options in step.
        /// </summary>
        public RebarsStraightBarDimensioningSettings() : base()
        {
            this.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(PropertyChangedEventHandler);
            // At construction both direction flags are still false, so this sets the host-face
            // option to disabled, overriding the base default of true.
            IncludeHostElementFacesEnabled = (this.Vertical || this.Horizontal);
        }


        /// <summary>
        /// Handler of hotizontal changed value propertu.
        /// We need this, because strait bars have two more options
        /// </summary>
        public void PropertyChangedEventHandler(Object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Any exception thrown while applying the dependent settings is caught and ignored
            // here, so a property change does not throw from this handler.
            try
            {
                
                // Reacts only to Horizontal and Vertical; Diagonal does not affect the
                // straight-bar options. The setters called below raise events with other names, so
                // the handler does not run its logic again for them.
                if (e.PropertyName == nameof(this.Horizontal) || e.PropertyName == nameof(Vertical))
                {
                    // When both are off, the outside-host-faces option is cleared, which also
                    // disables and clears the host-face option, and the option itself is disabled;
                    // turning either direction on only enables it again and does not restore its
                    // earlier value.
                    if (!this.Horizontal && !this.Vertical)
                    {
                        this.PutDimensionOnStraigthBarOutsideHostFaces = false;
                        this.PutDimensionOnStraigthBarEnabled = false;
                    }
                    else
                    {
                        this.PutDimensionOnStraigthBarEnabled = true;
                    }
                }
            }
            catch
            {

            }
        }

        public new RebarsStraightBarDimensioningSettings GetCopy()
        {
            // The copied PropertyChanged delegate is moved from the original's handler to the
            // copy's own, so changes to Horizontal or Vertical on the copy update the copy's
            // straight-bar flags.
            var copy = (RebarsStraightBarDimensioningSettings)this.MemberwiseClone();
            copy.PropertyChanged -= this.PropertyChangedEventHandler;
            copy.PropertyChanged += copy.PropertyChangedEventHandler;
            return copy;
        }
    }

    
    /// <summary>
    /// Settings about Rebar bars element category with its type 
    /// (Rebar, Area reinforcement and path reinforcement)
    /// </summary>
    public class RebarTypeFilter : System.ComponentModel.INotifyPropertyChanged
    {
        public RebarTypeFilter() : base()
        {

        }

        /// <summary>
        /// All four categories start as included.
        /// </summary>
        bool _structuralRebarStandart = true;
        bool _structuralRebarStirrupTie = true;
        bool _structuralAreaReinforcement = true;
        bool _structuralPathReinforcement = true;


        public bool StructuralRebarStandart
        {
            get
            {
                return _structuralRebarStandart;
            }
            set
            {
                _structuralRebarStandart = value;
                // Area and path reinforcement can be chosen only together with standard rebar, so
                // turning standard rebar off clears both of them; turning it back on does not
                // select them again.
                if (!value)
                {
                    this.StructuralAreaAndPathReinforcement = false;
                }
                OnPropertyChanged(nameof(StructuralRebarStandart));
                // Raised by hand because the enabled flag has no setter of its own and is computed
                // from StructuralRebarStandart.
                OnPropertyChanged(nameof(ISStructuralAreaAndPathReinforcementEnabled));
            }
        }

        public bool StructuralRebarStirrupTie
        {
            get
            {
                return _structuralRebarStirrupTie;
            }
            set
            {
                _structuralRebarStirrupTie = value;
                OnPropertyChanged(nameof(StructuralRebarStirrupTie));
            }
        }

        
        public bool StructuralAreaReinforcement
        {
            get
            {
                return _structuralAreaReinforcement;
            }
            set
            {
                _structuralAreaReinforcement = value;
                OnPropertyChanged(nameof(StructuralAreaReinforcement));
            }
        }
        public bool StructuralPathReinforcement
        {
            get
            {
                return _structuralPathReinforcement;
            }
            set
            {
                _structuralPathReinforcement = value;
                OnPropertyChanged(nameof(StructuralPathReinforcement));
            }
        }

        [XmlIgnore]

        public bool ISStructuralAreaAndPathReinforcementEnabled
        {
            get { return (this.StructuralRebarStandart); }
        }

        [XmlIgnore]
        public bool StructuralAreaAndPathReinforcement
        {
            // Reads true when either area or path reinforcement is on; setting it writes the same
            // value to both, and each of those setters raises its own change event.
            get { return (StructuralAreaReinforcement || StructuralPathReinforcement); }
            set
            {
                StructuralAreaReinforcement = StructuralPathReinforcement = value;
                OnPropertyChanged(nameof(StructuralAreaAndPathReinforcement));
            }
        }





        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// A field-by-field copy; the four category flags are bools, so the copy's flags can change
        /// without affecting the original.
        /// </summary>
        public RebarTypeFilter GetCopy()
        {
            return (RebarTypeFilter)this.MemberwiseClone();
        }
    }

    /// <summary>
    /// Base Settings view model
    /// </summary>
    public class SettingsVMBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(name));
        }

        /// <summary>
        /// Each new instance gets a fresh identifier; when an instance is read from XML, the
        /// deserializer replaces it through the public setter with the saved one.
        /// </summary>
        string _GUID = Guid.NewGuid().ToString();

        public string GUID
        {
            get
            {
                return _GUID;
            }
            set { _GUID = value; }
        }

        string _configurationName = "";
        public string ConfigurationName
        {
            get { return _configurationName; }
            set { _configurationName = value; }
        }


        /// <summary>
        /// The file is named after the given name, or after ConfigurationName when the name is
        /// blank; an existing file with that name is overwritten. A failed save, such as an invalid
        /// file name or no write access, returns false.
        /// </summary>
        public bool Persist(string name = "")
        {
            try
            {
                // The configuration folder comes from the global parameters and is created when
                // missing; because this runs inside the try block, a failure to create it also
                // makes the method return false.
                string presetsPath = FramingExtensions4D.GLOBAL_PARAMETERS.GetDimensioningConfigPath();
                if (!Directory.Exists(presetsPath)) Directory.CreateDirectory(presetsPath);

                if (string.IsNullOrWhiteSpace(name))
                {
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(presetsPath, ConfigurationName + ".xml"));
                }
                else
                {
                    Utilities.AppDomainUtils.ApplicationData.SerializeXmlWithPath(this, Path.Combine(presetsPath, name + ".xml"));
                }

            }
            catch
            {
                return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Smart Assemblies settings configuration. This stores settings for the tag number from stirrup and total length.
    /// And also for smart dimensioning
    /// </summary>
    public class TagSettingsVM : SettingsVMBase
    {
        /// <summary>
        /// Should have length of 2 (one pair for each tag position, mone for plans).
        /// </summary>
        public List<TagSettingsPair> TagCategoryItems
        {
            get { return _tagCategoryItems; }
            set { _tagCategoryItems = value; }
        }
        private List<TagSettingsPair> _tagCategoryItems = new List<TagSettingsPair>();

        /// <summary>
        /// The parameterless constructor leaves the tag list empty; it is used where no document is
        /// available, such as when the settings are read from XML.
        /// </summary>
        public TagSettingsVM() : base()
        {

        }
        public TagSettingsVM(Document doc) : base()
        {
            InitTagCategoryItems(doc);
        }

        /// <summary>
        /// Builds two pairs that are filled the same way, each from its own calls, so the two pairs
        /// do not share item lists and can be configured independently.
        /// </summary>
        private void InitTagCategoryItems(Document doc)
        {
            TagCategoryItems = new List<TagSettingsPair>();
            var t1 = new TagSettingsPair();
            var t2 = new TagSettingsPair();

            #region T1
            t1.Cat = new Classes.WorkShop.CategoryConfigItem();
            t1.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);

            t1.ConfigItem = new Classes.WorkShop.TagTemplateConfigItem();
            t1.ConfigItem.SetAllTemplates(Classes.WorkShop.TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc), doc);
            #endregion T1

            #region T2
            t2.Cat = new Classes.WorkShop.CategoryConfigItem();
            t2.Cat.SetAllTemplates(GetAllTagtemplatesInDocument(doc), doc);

            t2.ConfigItem = new Classes.WorkShop.TagTemplateConfigItem();
            t2.ConfigItem.SetAllTemplates(Classes.WorkShop.TagTemplateConfigItem.GetAllTagTemplatesInDocument(doc),doc);
            #endregion T2


            TagCategoryItems.Add(t1);
            TagCategoryItems.Add(t2);
        }

        /// <summary>
        /// Returns a "none" entry followed by three fixed categories (rebar, structural connections
        /// and structural framing), each paired with its element id, sorted by name.
        /// </summary>
        public static List<Classes.WorkShop.VM.ElementIdAndName> GetAllTagtemplatesInDocument(Document doc)
        {
            #region CategoriesListPreparation
            List<BuiltInCategory> categories = new List<BuiltInCategory>()
            {
                BuiltInCategory.OST_Rebar,
                BuiltInCategory.OST_StructConnections,
                BuiltInCategory.OST_StructuralFraming
            };
            #endregion CategoriesListPreparation
            List<Classes.WorkShop.VM.ElementIdAndName> allElements = new List<Classes.WorkShop.VM.ElementIdAndName>();
            try
            {
                // The "none" entry carries the invalid element id, so a selection of "none" can be
                // recognized by its id; after sorting, its place in the list depends on its
                // localized text.
                allElements.Add(new Classes.WorkShop.VM.ElementIdAndName(ElementId.InvalidElementId, Ac.Mui.Localization.GetString("globalListItemNone", "-- None --")));
                foreach (var item in categories)
                {
                    // The category id is built from the numeric value of the built-in category,
                    // and the name is taken from the document's category settings.
                    allElements.Add(new Classes.WorkShop.VM.ElementIdAndName(ElementIdWrapper.Create((long)item), doc.Settings.Categories[item].Name)); // No need to translate. The name always relates of the famiy namein the plan project
                }
                // Sorting happens only after all entries are added, and the sorted list replaces
                // the original one.
                allElements = allElements.OrderBy(x => x.Name).ToList();
            }
            catch
            {
            }
            // When a lookup fails partway, the exception is swallowed and the entries added so far
            // come back unsorted; for example, a failure on the second category returns the "none"
            // entry and the rebar category only.
            return allElements;
        }
    }

    /// <summary>
    /// Tag settings pair for plans and tekla configurations
    /// </summary>
    public class TagSettingsPair
    {
        public Classes.WorkShop.CategoryConfigItem Cat { get { return _cat; } set { _cat = value; } }

        public Classes.WorkShop.TagTemplateConfigItem ConfigItem { get { return _configItem; } set { _configItem = value; } }
        private Classes.WorkShop.CategoryConfigItem _cat;
        private Classes.WorkShop.TagTemplateConfigItem _configItem;
        

        public TagSettingsPair()
        {

        }
    }

    /// <summary>
    /// Equality comparer for CutSorterConfigItem use this in distinct and remove duplicities methods for list of those objects
    /// </summary>
    public class CutSorterConfigItemComparer : IEqualityComparer<CutSorterConfigItem>
    {
        /// <summary>
        /// Two items are equal when both their include and their exclude flags match exactly; a
        /// null on either side makes the pair unequal.
        /// </summary>
        public bool Equals(CutSorterConfigItem x, CutSorterConfigItem y)
        {
            if (x == null || y == null)
                return false;
            else
                return (x.ExcludePositions == y.ExcludePositions) && (x.IncludePositions == y.IncludePositions);
        }

       public int GetHashCode(CutSorterConfigItem obj)
        {
            // The hash is taken from the string form of include OR exclude, so equal items always
            // give the same hash; different items whose combined flags match also collide, and
            // Equals then tells them apart.
            return (obj.IncludePositions | obj.ExcludePositions).ToString().GetHashCode();
        }
    }
    /// <summary>
    /// Holds cut sorter config item, window holds list of those too
    /// </summary>
    public class CutSorterConfigItem
    {
        public CutSorterConfigItem()
        {

        }
        /// <summary>
        /// Stores the two flag sets as given, without checking whether they overlap.
        /// </summary>
        public CutSorterConfigItem(EltaTo.WorkshopDrawings.TextNote.PositionType includePositions, EltaTo.WorkshopDrawings.TextNote.PositionType excludePositions)
        {
            this._includePositions = includePositions;
            this._excludePositions = excludePositions;
        }

        EltaTo.WorkshopDrawings.TextNote.PositionType _excludePositions;
        EltaTo.WorkshopDrawings.TextNote.PositionType _includePositions;

        /// <summary>
        /// Position types to exclude, use e.g. for excluding 0(NONE) position
        /// </summary>
        public EltaTo.WorkshopDrawings.TextNote.PositionType ExcludePositions
        {
            get
            {
                return _excludePositions;
            }
            set
            {
                _excludePositions = value;
            }
        }
        /// <summary>
        /// Position types to include in this configuration. If first 6 cuts of rebar is in those positions, it will be used for sorting. Add more items to ends of list,
        /// not inbetween.
        /// </summary>
        public EltaTo.WorkshopDrawings.TextNote.PositionType IncludePositions
        {
            get
            {
                return _includePositions;
            }
            set
            {
                _includePositions = value;
            }
        }

        /// <summary>
        /// Allows a position when it has at least one of the individual include flags and none of
        /// the individual exclude flags; any exception during the check makes the result false.
        /// </summary>
        public bool Allow(EltaTo.WorkshopDrawings.TextNote.PositionType position)
        {
            try
            {
                // For example, with include A|B and exclude C, a position of A|C is rejected
                // because it also has C, while B alone is allowed; when IncludePositions gives no
                // individual flags, Any is false and no position is allowed.
                if (this.IncludePositions.GetIndividualFlags().Any(x => position.Has(x))
                    && (this.ExcludePositions.GetIndividualFlags().All(x => !position.Has(x))))
                    return true;
            }
            catch
            {
            }
            return false;
        }
    }
}
