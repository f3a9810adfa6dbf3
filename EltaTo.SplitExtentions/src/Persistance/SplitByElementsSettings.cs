/*
 * Holds the settings for splitting by openings and serves as a WPF-style view model. For each of
 * four kinds (door, window, generic, system) it keeps an offset distance, a minimum width and an
 * on/off flag, plus one action for intersecting splits. Property setters raise PropertyChanged.
 * The IDataErrorInfo indexer validates the named property, records pass or fail in ValidProperties
 * and recomputes AllPropertiesValid. Members marked XmlIgnore are UI text, calculated values or
 * validation state, so the XML form keeps the inputs. The constructor sets only the validation
 * state, and InitInputDefaultValues must be called to fill the inputs for a unit system. The three
 * GetXForCategory methods map an InsertCategory to the matching setting.
 */
using EltaTo.GeometryAnalyzer.DataClasses;
using EltaTo.Revit.UnitUtilities;
using EltaTo.SplitExtentions.Enums;
using EltaTo.Utilities;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.SplitExtentions.Persistance
{
    public class SplitByElementsSettings : INotifyPropertyChanged, IDataErrorInfo
    {
        #region Input Variables

        /// <summary>
        /// Backing fields for the serialized inputs. The SplitByOpenings setter and
        /// IsOpeningPropperForCategory read and write the flag fields directly.
        /// </summary>
        private double _doorSplitDistance;
        private double _windowSplitDistance;
        private double _genericSplitDistance;
        private double _systemSplitDistance;
        private IntersectingSplitAction _intersectingSplitAction;

        private bool _isSplittingByWindowEnabled;
        private bool _isSplittingByDoorEnabled;
        private bool _isSplittingByGenericEnabled;
        private bool _isSplittingBySystemEnabled;

        private double _minSplittingWindowWidth;
        private double _minSplittingDoorWidth;
        private double _minSplittingGenericWidth;
        private double _minSplittingSystemWidth;
        #endregion

        #region UI Variables

        /// <summary>
        /// Label text set in the constructor, not saved with the settings.
        /// </summary>
        [XmlIgnore]
        public string GroupBoxHeaderSplitByElements { get; set; }

        /// <summary>
        /// This setter and the input setters below raise PropertyChanged on every assignment, even
        /// when the value is unchanged.
        /// </summary>
        public double DoorSplitDistance 
        { 
            get => _doorSplitDistance;
            set
            {
                _doorSplitDistance = value;
                OnPropertyChanged(nameof(DoorSplitDistance));
            } 
        }

        public double WindowSplitDistance 
        { 
            get => _windowSplitDistance;
            set
            {
                _windowSplitDistance = value;
                OnPropertyChanged(nameof(WindowSplitDistance));
            }
        }

        public double GenericSplitDistance 
        { 
            get => _genericSplitDistance;
            set
            {
                _genericSplitDistance = value;
                OnPropertyChanged(nameof(GenericSplitDistance));
            }
        }

        public double SystemSplitDistance 
        { 
            get => _systemSplitDistance;
            set
            {
                _systemSplitDistance = value;
                OnPropertyChanged(nameof(SystemSplitDistance));
            }
        }

        public IntersectingSplitAction IntersectingSplitAction 
        { 
            get => _intersectingSplitAction;
            set
            {
                _intersectingSplitAction = value;
                OnPropertyChanged(nameof(IntersectingSplitAction));
            }
        }

        public bool IsSplittingByWindowEnabled 
        { 
            get => _isSplittingByWindowEnabled;
            set
            {
                _isSplittingByWindowEnabled = value;
                OnPropertyChanged(nameof(IsSplittingByWindowEnabled));
            }
        }

        public bool IsSplittingByDoorEnabled 
        { 
            get => _isSplittingByDoorEnabled;
            set
            {
                _isSplittingByDoorEnabled = value;
                OnPropertyChanged(nameof(IsSplittingByDoorEnabled));
            }
        }

        public bool IsSplittingByGenericEnabled 
        { 
            get => _isSplittingByGenericEnabled;
            set
            {
                _isSplittingByGenericEnabled = value;
                OnPropertyChanged(nameof(IsSplittingByGenericEnabled));
            }
        }

        public bool IsSplittingBySystemEnabled 
        { 
            get => _isSplittingBySystemEnabled;
            set
            {
                _isSplittingBySystemEnabled = value;
                OnPropertyChanged(nameof(IsSplittingBySystemEnabled));
            }
        }

        /// <summary>
        /// Aggregate flag. The getter is true if any of the four kinds is enabled, for example
        /// window only gives true. The setter writes all four backing fields directly, so true
        /// enables every kind and false disables every kind. Because it bypasses the setters, no
        /// PropertyChanged is raised for the individual flags or for this property.
        /// </summary>
        [XmlIgnore]
        public bool SplitByOpenings
        {
            get 
            {
                return _isSplittingByWindowEnabled || _isSplittingByDoorEnabled ||
                    _isSplittingByGenericEnabled || _isSplittingBySystemEnabled;
            }
            set
            {
                _isSplittingByWindowEnabled = value;
                _isSplittingByDoorEnabled = value; 
                _isSplittingByGenericEnabled = value; 
                _isSplittingBySystemEnabled = value;
            }
        }
     

        public double MinSplittingWindowWidth 
        { 
            get => _minSplittingWindowWidth;
            set
            {
                _minSplittingWindowWidth = value;
                OnPropertyChanged(nameof(MinSplittingWindowWidth));
            }
        }

        public double MinSplittingDoorWidth 
        { 
            get => _minSplittingDoorWidth;
            set
            {
                _minSplittingDoorWidth = value;
                OnPropertyChanged(nameof(MinSplittingDoorWidth));
            }
        }

        public double MinSplittingGenericWidth 
        { 
            get => _minSplittingGenericWidth;
            set
            {
                _minSplittingGenericWidth = value;
                OnPropertyChanged(nameof(MinSplittingGenericWidth));
            }
        }

        public double MinSplittingSystemWidth 
        { 
            get => _minSplittingSystemWidth;
            set
            {
                _minSplittingSystemWidth = value;
                OnPropertyChanged(nameof(MinSplittingSystemWidth));
            }
        }
        #endregion

        #region Calculated Variables
        /// <summary>
        /// Chooses whether a distance of exactly zero passes (Less) or fails (LessOrEqual). Set to
        /// Less by InitValidationDefaultValues.
        /// </summary>
        [XmlIgnore]
        public ValidationType DoorDistanceValidationType { get; set; }

        [XmlIgnore]
        public ValidationType WindowDistanceValidationType { get; set; }

        [XmlIgnore]
        public ValidationType GenerictDistanceValidationType { get; set; }

        [XmlIgnore]
        public ValidationType SystemDistanceValidationType { get; set; }
        #endregion

        #region Validation Variavles

        /// <summary>
        /// Keyed by property name, true when that property's last validation returned no message.
        /// Entries appear only once the indexer has been queried for a name. AllPropertiesValid
        /// therefore reflects only the properties validated so far.
        /// </summary>
        [XmlIgnore]
        private Dictionary<string, bool> ValidProperties;

        private bool _allPropertiesValid;
        /// <summary>
        /// Raises PropertyChanged only when the value actually changes, so ValidateProperties can
        /// set it on every validation without flooding the listeners.
        /// </summary>
        public bool AllPropertiesValid 
        {
            get => _allPropertiesValid;
            set
            {
                if (_allPropertiesValid != value)
                {
                    _allPropertiesValid = value;
                    OnPropertyChanged(nameof(AllPropertiesValid));
                }
            } 
        }
        #endregion

        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Copying the delegate to a local before the null check keeps a handler removed between
        /// the check and the call from causing a null invocation.
        /// </summary>
        protected void OnPropertyChanged(string name)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion


        /// <summary>
        /// Does not set the input values. Callers must call InitInputDefaultValues with the display
        /// unit, or the inputs keep their defaults: 0 and false.
        /// </summary>
        public SplitByElementsSettings()
        {
            //UI Initial values
            GroupBoxHeaderSplitByElements = Ac.Mui.Localization.GetString("groupBoxSplitByElements", "Split by Openings");
            //Init Properties
            InitValidationDefaultValues();
        }

        /// <summary>
        /// AllPropertiesValid starts false until the indexer first runs ValidateProperties. With
        /// every type set to Less, a distance of 0 passes and only negative values fail.
        /// </summary>
        private void InitValidationDefaultValues()
        {
            ValidProperties = new Dictionary<string, bool>();
            AllPropertiesValid = false;
            DoorDistanceValidationType = ValidationType.Less;
            WindowDistanceValidationType = ValidationType.Less;
            GenerictDistanceValidationType = ValidationType.Less;
            SystemDistanceValidationType = ValidationType.Less;
        }

        /// <summary>
        /// For IMPERIAL, the values are given in millimetres and converted with
        /// MyUnit.MillimetersToFeet: 250 mm offsets, a 300 mm minimum window width and 600 mm for
        /// the other three. METRIC assigns the raw numbers 1 and 2 with no conversion. Any other
        /// DisplayUnit leaves distances and widths unchanged, while the lines after the branch
        /// still run.
        /// </summary>
        public void InitInputDefaultValues(DisplayUnit displayUnitSystem)
        {
            if (displayUnitSystem == DisplayUnit.IMPERIAL)
            {
                DoorSplitDistance = MyUnit.MillimetersToFeet(250);
                WindowSplitDistance = MyUnit.MillimetersToFeet(250);
                GenericSplitDistance = MyUnit.MillimetersToFeet(250);
                SystemSplitDistance = MyUnit.MillimetersToFeet(250);

                MinSplittingWindowWidth = MyUnit.MillimetersToFeet(300);
                MinSplittingDoorWidth = MyUnit.MillimetersToFeet(600);
                MinSplittingGenericWidth = MyUnit.MillimetersToFeet(600);
                MinSplittingSystemWidth = MyUnit.MillimetersToFeet(600);
            }
            else if(displayUnitSystem == DisplayUnit.METRIC)
            {
                DoorSplitDistance = 1;
                WindowSplitDistance = 1;
                GenericSplitDistance = 1;
                SystemSplitDistance = 1;

                MinSplittingWindowWidth = 2;
                MinSplittingDoorWidth = 2;
                MinSplittingGenericWidth = 2;
                MinSplittingSystemWidth = 2;
            }

            // Whatever the unit system, the defaults use MoveAndCreate and turn every splitting
            // kind off. SplitByOpenings is therefore false.
            IntersectingSplitAction = IntersectingSplitAction.MoveAndCreate;

            IsSplittingByWindowEnabled = false;
            IsSplittingByDoorEnabled = false;
            IsSplittingByGenericEnabled = false;
            IsSplittingBySystemEnabled = false;
        }

        #region Data Validation


        /// <summary>
        /// Object-level error is always empty. Errors are reported per property through the
        /// indexer.
        /// </summary>
        [XmlIgnore]
        public string Error => string.Empty;

        /// <summary>
        /// Called by the binding for each property. A name with no case leaves result null and is
        /// recorded as valid. Each call updates ValidProperties and then recomputes
        /// AllPropertiesValid. Example: WindowSplitDistance = -1 gives a message, stores false and
        /// sets AllPropertiesValid to false.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                string result = null;
                switch (columnName)
                {
                    case nameof(WindowSplitDistance):
                        result = ValidateWindowSplitDistance();
                        break;

                    case nameof(DoorSplitDistance):
                        result = ValidateDoorSplitDistance();
                        break;

                    case nameof(GenericSplitDistance):
                        result = ValidateGenericSplitDistance();
                        break;

                    case nameof(SystemSplitDistance):
                        result = ValidateSystemSplitDistance();
                        break;

                    case nameof(MinSplittingWindowWidth):
                        result = ValidateMinSplittingWindowWidth();
                        break;

                    case nameof(MinSplittingDoorWidth):
                        result = ValidateMinSplittingDoorWidth();
                        break;

                    case nameof(MinSplittingGenericWidth):
                        result = ValidateMinSplittingGenericWidth();
                        break;

                    case nameof(MinSplittingSystemWidth):
                        result = ValidateMinSplittingSystemWidth();
                        break;
                }

                // Both null (no case matched) and empty (check passed) count as valid.
                ValidProperties[columnName] = string.IsNullOrEmpty(result) ? true : false;
                ValidateProperties();
                return result;
            }
        }

        /// <summary>
        /// Stops at the first false entry. An empty dictionary, or one with every entry true,
        /// yields true.
        /// </summary>
        public void ValidateProperties()
        {
            foreach (var item in ValidProperties.Values)
            {
                if (item == false)
                {
                    AllPropertiesValid = false;
                    return;
                }
            }
            AllPropertiesValid = true;
        }

        /// <summary>
        /// Lower bound 0. With the default Less type, -0.01 fails and 0 passes.
        /// </summary>
        internal string ValidateWindowSplitDistance()
        {
            return ValidateValueLowerBound(
                WindowSplitDistance,
                WindowDistanceValidationType,
                0,
                "textBlockWindowSplitDistance");
        }

        internal string ValidateDoorSplitDistance()
        {
            return ValidateValueLowerBound(
                DoorSplitDistance,
                DoorDistanceValidationType,
                0,
                "textBlockDoorSplitDistance");
        }

        internal string ValidateGenericSplitDistance()
        {
            return ValidateValueLowerBound(
                GenericSplitDistance,
                GenerictDistanceValidationType,
                0,
                "textBlockGenericSplitDistance");
        }

        internal string ValidateSystemSplitDistance()
        {
            return ValidateValueLowerBound(
                SystemSplitDistance,
                SystemDistanceValidationType,
                0,
                "textBlockGenericSplitDistance");
        }

        /// <summary>
        /// With LessOrEqual, values at or below the bound fail, compared through
        /// DoubleUtilities.IsLessOrEqual. With Less, only values strictly below fail, compared with
        /// plain &lt;. Any other ValidationType always passes. The message is built from a
        /// localized template and a localized label, with 0 as the second argument.
        /// </summary>
        internal static string ValidateValueLowerBound(double number, ValidationType validationType, double lowerBoundary, string itemName)
        {
            if (validationType == ValidationType.LessOrEqual && DoubleUtilities.IsLessOrEqual(number, lowerBoundary))
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessOrEqualToNumber"), 
                    Ac.Mui.Localization.GetString(itemName), 
                    0);
            }
            else if (validationType == ValidationType.Less && number < lowerBoundary)
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessThenNumber"),
                    Ac.Mui.Localization.GetString(itemName),
                    0);
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Negative widths fail and zero is accepted. The minimum-width checks do not use a
        /// ValidationType.
        /// </summary>
        internal string ValidateMinSplittingWindowWidth()
        {
            if(MinSplittingWindowWidth < 0)
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessOrEqualToZero"), 
                    Ac.Mui.Localization.GetString("textBlockMinSplittingWindowWidth"), 
                    0);
            }
            else
            {
                return string.Empty;
            }
        }

        internal string ValidateMinSplittingDoorWidth()
        {
            if (MinSplittingDoorWidth < 0)
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
                    Ac.Mui.Localization.GetString("textBlockMinSplittingDoorWidth"),
                    0);
            }
            else
            {
                return string.Empty;
            }
        }

        internal string ValidateMinSplittingGenericWidth()
        {
            if (MinSplittingGenericWidth < 0)
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
                    Ac.Mui.Localization.GetString("textBlockMinSplittingGenericWidth"),
                    0);
            }
            else
            {
                return string.Empty;
            }
        }

        internal string ValidateMinSplittingSystemWidth()
        {
            if (MinSplittingSystemWidth < 0)
            {
                return String.Format(
                    Ac.Mui.Localization.GetString("messageLessOrEqualToZero"),
                    Ac.Mui.Localization.GetString("textBlockMinSplittingSystemWidth"),
                    0);
            }
            else
            {
                return string.Empty;
            }
        }

        #endregion

        #region Get Properties by Category

        /// <summary>
        /// CurtainWall uses the generic settings, and CurtainWallPanel and CurtainWallMullion share
        /// the system settings. Any other category returns double.MaxValue.
        /// </summary>
        internal double GetMinimalOpeningWidthForCategory(InsertCategory insertCategory)
        {
            switch (insertCategory)
            {
                case InsertCategory.Door:
                    return MinSplittingDoorWidth;

                case InsertCategory.Window:
                    return MinSplittingWindowWidth;

                case InsertCategory.CurtainWall:
                    return MinSplittingGenericWidth;

                case InsertCategory.CurtainWallPanel:
                case InsertCategory.CurtainWallMullion:
                    return MinSplittingSystemWidth;

                default:
                    return double.MaxValue;
            }

        }

        /// <summary>
        /// Same category mapping as above, returning offset distances. Unlisted categories get
        /// double.MaxValue.
        /// </summary>
        internal double GetOpeningOffsetForCategory(InsertCategory insertCategory)
        {
            switch (insertCategory)
            {
                case InsertCategory.Door:
                    return DoorSplitDistance;

                case InsertCategory.Window:
                    return WindowSplitDistance;

                case InsertCategory.CurtainWall:
                    return GenericSplitDistance;

                case InsertCategory.CurtainWallPanel:
                case InsertCategory.CurtainWallMullion:
                    return SystemSplitDistance;

                default:
                    return double.MaxValue;
            }
        }

        /// <summary>
        /// Reads the flag fields directly. Unlisted categories are never enabled.
        /// </summary>
        internal bool IsOpeningPropperForCategory(InsertCategory insertCategory)
        {
            switch (insertCategory)
            {
                case InsertCategory.Door:
                    return _isSplittingByDoorEnabled;

                case InsertCategory.Window:
                    return _isSplittingByWindowEnabled;

                case InsertCategory.CurtainWall:
                    return _isSplittingByGenericEnabled;

                case InsertCategory.CurtainWallPanel:
                case InsertCategory.CurtainWallMullion:
                    return _isSplittingBySystemEnabled;

                default:
                    return false;
            }
        }
        #endregion
    }
}
