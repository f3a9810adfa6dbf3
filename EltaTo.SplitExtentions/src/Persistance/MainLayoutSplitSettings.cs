/*
 * Holds the main split options that a WPF form binds to, and stores them per unit system in an XML
 * file. Each data property setter raises PropertyChanged so the view refreshes. Validation runs
 * through the IDataErrorInfo indexer: each column the view queries is recorded as valid or not,
 * and the flag AllPropertiesValid is then recomputed. Save writes the object to a path built from
 * the unit system. Dupblicate copies it through XML.
 */
using EltaTo.ElementUtils;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Input;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions.Persistance
{
    public class MainLayoutSplitSettings: INotifyPropertyChanged, IDataErrorInfo
    {
        /// <summary>
        /// Not stored in XML. Save uses it to pick the file, so an instance made by the
        /// parameterless constructor keeps the enum's default unless this is set before saving.
        /// </summary>
        [XmlIgnore]
        public DisplayUnit DisplayUnitSystem { get; set; }

        private bool _placeLayoutOnBottomFace;
        /// <summary>
        /// Like the other data setters below, this raises PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public bool PlaceLayoutOnBottomFace
        {
            get
            {
                return _placeLayoutOnBottomFace;
            }
            set
            {
                _placeLayoutOnBottomFace = value;
                OnPropertyChanged("PlaceLayoutOnBottomFace");
            }
        }

        private bool _splitByBottomRidges;
        public bool SplitByBottomRidges
        {
            get
            {
                return _splitByBottomRidges;
            }
            set
            {
                _splitByBottomRidges = value;
                OnPropertyChanged("SplitByBottomRidges");
            }
        }

        private double _splitByBottomRidgesOffset;
        public double SplitByBottomRidgesOffset
        {
            get
            {
                return _splitByBottomRidgesOffset;
            }
            set
            {
                _splitByBottomRidgesOffset = value;
                OnPropertyChanged("SplitByBottomRidgesOffset");
            }
        }

        private bool _splitByTopRidges;
        public bool SplitByTopRidges
        {
            get
            {
                return _splitByTopRidges;
            }
            set
            {
                _splitByTopRidges = value;
                OnPropertyChanged("SplitByTopRidges");
            }
        }

        private double _splitByTopRidgesOffset;
        public double SplitByTopRidgesOffset
        {
            get
            {
                return _splitByTopRidgesOffset;
            }
            set
            {
                _splitByTopRidgesOffset = value;
                OnPropertyChanged("SplitByTopRidgesOffset");
            }
        }

        private bool _splitBySegmentsAdditionally;
        public bool SplitBySegmentsAdditionally
        {
            get
            {
                return _splitBySegmentsAdditionally;
            }
            set
            {
                _splitBySegmentsAdditionally = value;
                OnPropertyChanged("SplitBySegmentsAdditionally");
            }
        }

        private bool _UseFamilyForLayoutCurves;
        public bool UseFamilyForLayoutCurves
        {
            get
            {
                return _UseFamilyForLayoutCurves;
            }
            set
            {
                _UseFamilyForLayoutCurves = value;
                OnPropertyChanged("UseFamilyForLayoutCurves");
            }
        }

        /// <summary>
        /// Created eagerly, so InitInputDefaultValues can call into it without a null check; a
        /// deserialised value replaces the whole object.
        /// </summary>
        private SplitByElementsSettings _splitByElementsConfig = new SplitByElementsSettings();
        public SplitByElementsSettings SplitByElementsConfig
        {
            get
            {
                return _splitByElementsConfig;
            }
            set
            {
                _splitByElementsConfig = value;
                OnPropertyChanged("SplitByElementsConfig");
            }
        }

        private bool _allPropertiesValid;
        [XmlIgnore]
        public bool AllPropertiesValid
        {
            get
            {
                return _allPropertiesValid;
            }
            // Raises PropertyChanged only when the value actually changes, so repeated validation
            // passes do not flood the view.
            set
            {
                if (_allPropertiesValid != value)
                {
                    _allPropertiesValid = value;
                    OnPropertyChanged("AllPropertiesValid");
                }
            }
        }

        /// <summary>
        /// Derived from PlaceLayoutOnBottomFace: true gives Bottom, false gives Top. It raises no
        /// change notification of its own.
        /// </summary>
        [XmlIgnore]
        public LayerType LayoutLayer
        {
            get
            {
                return PlaceLayoutOnBottomFace ? LayerType.Bottom : LayerType.Top;
            }
        }

        /// <summary>
        /// The view-state flags and window titles are UI-only and never written to the file.
        /// </summary>
        [XmlIgnore]
        public bool IsVisableGroupBoxSplitByProfile { get; set; }

        [XmlIgnore]
        public bool IsVisibleSplitBySegmentsAdditionally { get; set; }

        [XmlIgnore]
        public bool IsVisibleButtonOpenPanelSplitSettings { get; set; }

        [XmlIgnore]
        public bool IsVisibleCalculatedSpacing { get; set; }

        [XmlIgnore]
        public string WindowTitle { get; set; }

        [XmlIgnore]
        public string PanelWindowTitle { get; set; }

        [XmlIgnore]
        public bool PanelWindowIsVisibleConcreteCantilever { get; set; }

        /// <summary>
        /// Combined with the unit folder by GetFileName.
        /// </summary>
        [XmlIgnore]
        private static string _fileName = "MainLayoutSplitSettings.xml";
        [XmlIgnore]
        private static string _generalFolderName = "SplitSettings";

        /// <summary>
        /// Used by XML deserialisation. It sets up only the validation state, so the input defaults
        /// are not applied and the values come from the file.
        /// </summary>
        public MainLayoutSplitSettings()
        {
            InitValidationDefaultValues();
        }

        /// <summary>
        /// Applies the validation, input and display defaults for the given unit system.
        /// </summary>
        public MainLayoutSplitSettings(DisplayUnit displayUnitSystem)
        {
            this.DisplayUnitSystem = displayUnitSystem;
            InitDefaultValues(displayUnitSystem);
        }

        private void InitDefaultValues(DisplayUnit displayUnitSystem)
        {
            InitValidationDefaultValues();
            InitInputDefaultValues(displayUnitSystem);
            InitDisplayDefaultValues();
        }

        /// <summary>
        /// The two ridge offsets and PlaceLayoutOnBottomFace are not assigned here and keep their
        /// field defaults (0 and false).
        /// </summary>
        private void InitInputDefaultValues(DisplayUnit displayUnitSystem)
        {
            SplitByElementsConfig.InitInputDefaultValues(displayUnitSystem);
            SplitByBottomRidges = false;
            SplitByTopRidges = false;
            SplitBySegmentsAdditionally = false;
            UseFamilyForLayoutCurves = true;
            IsVisableGroupBoxSplitByProfile = false;
            IsVisibleSplitBySegmentsAdditionally = false;
            IsVisibleButtonOpenPanelSplitSettings = false;
            IsVisibleCalculatedSpacing = false;
        }

        private void InitDisplayDefaultValues()
        {
            IsVisableGroupBoxSplitByProfile = false;
            IsVisibleSplitBySegmentsAdditionally = false;
            IsVisibleButtonOpenPanelSplitSettings = false;
            IsVisibleCalculatedSpacing = false;
        }

        /// <summary>
        /// Both constructors call this, so the indexer always finds a dictionary. The flag starts
        /// false until the first validation pass.
        /// </summary>
        private void InitValidationDefaultValues()
        {
            _validProperties = new Dictionary<string, bool>();
            AllPropertiesValid = false;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local first, so a subscriber removed between the null check
        /// and the call cannot cause a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }

        /// <summary>
        /// Writes to the path from GetFileName for the current DisplayUnitSystem.
        /// </summary>
        public void Save()
        {
            ApplicationData.SerializeXml(this, GetFileName(DisplayUnitSystem));
        }

        /// <summary>
        /// Maps each column name the view has validated to whether its last check passed.
        /// </summary>
        [XmlIgnore]
        private Dictionary<string, bool> _validProperties;

        /// <summary>
        /// No object-level error is reported; only per-property errors come through the indexer.
        /// </summary>
        [XmlIgnore]
        public string Error
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// IDataErrorInfo hook called by WPF bindings. Only SplitByTopRidgesOffset has a rule; any
        /// other name returns null and is recorded as valid.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;

                if (columnName == "SplitByTopRidgesOffset")
                {
                    result = SplitByElementsSettings.ValidateValueLowerBound(SplitByTopRidgesOffset, ValidationType.Less, 0, "textBoxOffset");
                }

                // Each query overwrites the entry for that column, so a property that becomes
                // valid again clears its earlier failure.
                _validProperties[columnName] = (string.IsNullOrEmpty(result)) ? true : false;
                ValidateProperties();

                // Makes WPF re-run CanExecute on commands, so buttons that depend on
                // AllPropertiesValid update after each check.
                CommandManager.InvalidateRequerySuggested();

                return result;
            }
        }

        /// <summary>
        /// The flag becomes false if any recorded entry is false, and true otherwise. An empty
        /// dictionary therefore gives true. For example, entries {SplitByTopRidgesOffset: false}
        /// give false; after that value is fixed the entry becomes true, and so does the flag.
        /// </summary>
        public void ValidateProperties()
        {
            foreach (var kvp in _validProperties)
                if (kvp.Value == false)
                {
                    AllPropertiesValid = false;

                    return;
                }

            AllPropertiesValid = true;
        }

        /// <summary>
        /// Copies by an XML round trip, so XmlIgnore members such as DisplayUnitSystem and the view
        /// flags are not carried over.
        /// </summary>
        public MainLayoutSplitSettings Dupblicate()
        {
            return Serializer.DeserializeXml(Serializer.SerializeXml(this), typeof(MainLayoutSplitSettings), true) as MainLayoutSplitSettings;
        }

        /// <summary>
        /// METRIC gives "MetricSplitSettings/MainLayoutSplitSettings.xml" and IMPERIAL gives
        /// "ImperialSplitSettings/MainLayoutSplitSettings.xml". Any other value leaves the prefix
        /// empty.
        /// </summary>
        public static string GetFileName(DisplayUnit displayUnitSystem)
        {
            var unitFolder = String.Empty;
            switch (displayUnitSystem)
            {
                case DisplayUnit.METRIC:
                    unitFolder = "Metric";
                    break;
                case DisplayUnit.IMPERIAL:
                    unitFolder = "Imperial";
                    break;
            }

            // No separator is placed between the unit prefix and the folder name, so they join
            // into a single folder name.
            return unitFolder + _generalFolderName + "/" + _fileName;
        }
    }
}
