/*
 * Holds the wall-splitting settings that a WPF view edits, stores them as XML with one file per
 * display unit system, and validates the numeric inputs. Open either loads the file chosen by
 * GetFileName or builds unit-specific defaults, then imposes a few opening-split settings; Save
 * writes back to the same unit-specific path. Property setters raise PropertyChanged. Setters that
 * affect the selected spacing mode or the opening fit call EnableViewSections, which recomputes
 * which UI sections are enabled. The IDataErrorInfo indexer validates one property per call,
 * records the outcome in ValidProperties and folds all recorded outcomes into AllPropertiesValid.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using System.ComponentModel;
using EltaTo.Common;
using EltaTo.ElementExtentions;
using Localization = Ac.Mui.Localization;
using EltaTo.SplitExtentions.Enums;
using EltaTo.SplitExtentions.Models;
using EltaTo.SplitExtentions.Persistance;
using EltaTo.Revit.UnitUtilities;
using EltaTo.Utilities;
using EltaTo.Utilities.AppDomainUtils;
using EltaTo.Utilities.SerializationUtils;
using Autodesk.Revit.DB;
using System.Windows;
using System.Linq;
using System.Windows.Documents;

namespace EltaTo.SplitExtentions
{
	public class SplitSettings : INotifyPropertyChanged, IDataErrorInfo
	{
		#region private members

		/// <summary>
		/// Combined with a unit prefix and _generalFolderName by GetFileName to form the storage
		/// path.
		/// </summary>
		[XmlIgnore]
		private static string _fileName = @"SplitSettingsConfiguration.xml";
		[XmlIgnore]
		private static string _generalFolderName = @"SplitSettings";
		private double _distanceFromCoreFace;
		private bool _fitOpeningInCompleteSplitSegment;
		private bool _splitBySegmentsAdditionally;
		private bool _layoutInternalSegments;
		private double _studSpacing;
		private double _maxStudSpacing;
		private bool _isSplitTabEnabled;
		private bool _useSmartWallsSplitLogicInSplitByParameterPriorityMode;
		private SpacingType _studSpacingType;
		private double _spacing;
		private double _dGL1;
		private double _dGR1;
		private bool _sameStartEndOffset;
		private double _minWallLength;
		private SpacingTypeOption _splitSpacingTypeOption;
		[XmlIgnore]
		private List<SpacingTypeOption> _splitTypesList;
		/// <summary>
		/// Maps each property name the indexer has validated to whether it passed; names never
		/// queried are absent and do not count against AllPropertiesValid.
		/// </summary>
		private Dictionary<string, bool> ValidProperties;
		[XmlIgnore]
		private bool allPropertiesValid;
		private double? _panelOrSheatHeight;
		private bool _isOpeningsSectionEnabled;
		private bool _isSpacingControlEnabled;
		private bool _isMaxSpacingControlEnabled;
		private bool _isMinSpacingControlEnabled;
		private bool _isOpeningInCompleteSegmentControlEnabled;

		#endregion
		#region public members

		/// <summary>
		/// Not persisted; Open assigns it after loading, and it selects the file that Save writes
		/// to.
		/// </summary>
		[XmlIgnore]
		public DisplayUnit DisplayUnitSystem { get; set; }
		public int SplitByFixedNumber { get; set; } = 2;
		/// <summary>
		/// Created by its initializer before any constructor body runs, so InitInputDefaultValues
		/// can write into it.
		/// </summary>
		private SplitByElementsSettings _splitByElementsConfig = new SplitByElementsSettings();

		#endregion
		#region Constructor
		/// <summary>
		/// Sets up validation and display state only, leaving input values at their type defaults;
		/// the view model uses this constructor when it is handed null.
		/// </summary>
		public SplitSettings()
		{
			InitValidationDefaultValues();
			InitDisplayDefaultValues();
		}

		/// <summary>
		/// Builds a fully defaulted instance for the given unit system; Open uses it when loading
		/// yields no object.
		/// </summary>
		public SplitSettings(DisplayUnit displayUnitSystem)
		{
			DisplayUnitSystem = displayUnitSystem;
			InitDefaultValues(displayUnitSystem);
		}

		/// <summary>
		/// METRIC gives "MetricSplitSettings/SplitSettingsConfiguration.xml", IMPERIAL gives
		/// "ImperialSplitSettings/SplitSettingsConfiguration.xml", and any other value leaves the
		/// prefix empty, giving "SplitSettings/SplitSettingsConfiguration.xml".
		/// </summary>
		private static string GetFileName(DisplayUnit displayUnitSystem)
		{
			string systemPath = string.Empty;
			switch (displayUnitSystem)
			{
				case DisplayUnit.METRIC:
					systemPath = @"Metric";
					break;
				case DisplayUnit.IMPERIAL:
					systemPath = @"Imperial";
					break;
			}
			return systemPath + _generalFolderName + @"/" + _fileName;
		}

		/// <summary>
		/// Runs the same two steps as the parameterless constructor, then fills the unit-specific
		/// inputs.
		/// </summary>
		private void InitDefaultValues(DisplayUnit displayUnitSystem)
		{
			InitValidationDefaultValues();
			InitDisplayDefaultValues();
			InitInputDefaultValues(displayUnitSystem);
		}
		public SplitByElementsSettings SplitByElementsConfig
		{
			get { return _splitByElementsConfig; }
			set
			{
				_splitByElementsConfig = value;
				OnPropertyChanged(@"SplitByElementsConfig");
			}
		}
		#endregion

		#region Validation Init		
		/// <summary>
		/// Starts with no recorded results and AllPropertiesValid false, so the form counts as
		/// invalid until the indexer has been queried at least once.
		/// </summary>
		private void InitValidationDefaultValues()
		{
			ValidProperties = new Dictionary<string, bool>();
			AllPropertiesValid = false;
		}

		#endregion
		#region Display Init

		private void InitDisplayDefaultValues()
		{
			GroupBoxHeaderWallSettings = Localization.GetString(@"groupBoxWallSettings", @"Wall Settings");
			GroupBoxHeaderSplitByRoofProfile = Localization.GetString(@"groupBoxSplitByProfile", @"Split by Roof profile");
			GroupBoxHeaderSplitByIntersectingWalls = Localization.GetString(@"groupBoxSplitByIntersectingWalls", @"Split by Intersecting Walls");
			GroupBoxHeaderSplitBySpacing = Localization.GetString(@"groupBoxSplitBySpacing", @"Split by Spacing");
			GroupBoxHeaderCalculatedSpacing = Localization.GetString(@"groupBoxCalculatedSpacing", @"Calculated Spacing");

			// These auto-properties raise no PropertyChanged, so later changes to them are not
			// announced to bindings.
			IsVisibleCalculatedSpacing = false;
			IsVisibleFirstLastSpacing = false;
			IsVisibleWallSettings = false;
			IsVisibleUseFamilyForLayoutCurves = false;
			IsVisableSplitByRoofProfile = false;
			IsVisableBySegments = false;
			IsVisableSplitBySpacing = false;
			IsVisableStudSpacing = false;
			IsVisableMaximalStudSpacing = false;
			IsVisableExpanderNotes = false;
			// Builds the split mode list here because SplitSpacingTypeOption reads it; both
			// constructors reach this call.
			GetSplitTypesList();
		}

		#endregion
		#region Input values init

		/// <summary>
		/// Metric lengths are given in millimetres and converted with MillimetersToFeet; imperial
		/// ones are assigned as plain numbers without conversion. For a unit value that is neither,
		/// the branch-specific lengths stay at zero while the shared settings after the branches
		/// still apply.
		/// </summary>
		private void InitInputDefaultValues(DisplayUnit displayUnitSystem)
		{
			if (displayUnitSystem == DisplayUnit.METRIC)
			{
				SplitByElementsConfig.DoorSplitDistance = MyUnit.MillimetersToFeet(250d);
				SplitByElementsConfig.WindowSplitDistance = MyUnit.MillimetersToFeet(250d);
				SplitByElementsConfig.GenericSplitDistance = MyUnit.MillimetersToFeet(250d);
				SplitByElementsConfig.SystemSplitDistance = MyUnit.MillimetersToFeet(250d);
				StudSpacing = MyUnit.MillimetersToFeet(2400d);
				MaxStudSpacing = MyUnit.MillimetersToFeet(2400d);
				StudSpacingType = SpacingType.Start;
				Spacing = MyUnit.MillimetersToFeet(2400d);
				// The default pair of 2400 mm maximum and 1200 mm minimum sits exactly on
				// ValidateMaxStudSpacing's bound of twice MinWallLength, as do the imperial 8 and
				// 4.
				MinWallLength = MyUnit.MillimetersToFeet(1200d);
				SplitByElementsConfig.MinSplittingWindowWidth = MyUnit.MillimetersToFeet(300d);
				SplitByElementsConfig.MinSplittingDoorWidth = MyUnit.MillimetersToFeet(600d);
				SplitByElementsConfig.MinSplittingGenericWidth = MyUnit.MillimetersToFeet(600d);
				SplitByElementsConfig.MinSplittingSystemWidth = MyUnit.MillimetersToFeet(600d);
			}
			else if (displayUnitSystem == DisplayUnit.IMPERIAL)
			{
				SplitByElementsConfig.DoorSplitDistance = 1;
				SplitByElementsConfig.WindowSplitDistance = 1;
				SplitByElementsConfig.GenericSplitDistance = 1;
				SplitByElementsConfig.SystemSplitDistance = 1;
				StudSpacing = 8;
				MaxStudSpacing = 8;
				Spacing = 8;
				MinWallLength = 4;
				SplitByElementsConfig.MinSplittingWindowWidth = 2;
				SplitByElementsConfig.MinSplittingDoorWidth = 2;
				SplitByElementsConfig.MinSplittingGenericWidth = 2;
				SplitByElementsConfig.MinSplittingSystemWidth = 2;
			}
			SplitByElementsConfig.IntersectingSplitAction = IntersectingSplitAction.DoNothing;
			StudSpacingType = SpacingType.Start;
			SplitBySegmentsAdditionally = false;
			LayoutInternalSegments = false;
			SameStartEndOffset = false;
			SplitByElementsConfig.IsSplittingByWindowEnabled = true;
			SplitByElementsConfig.IsSplittingByDoorEnabled = true;
			SplitByElementsConfig.IsSplittingByGenericEnabled = true;
			SplitByElementsConfig.IsSplittingBySystemEnabled = true;
			DistanceFromCoreFace = 0;
			DGL1 = 0;
			DGR1 = 0;
		}
		#endregion

		#region property members

		public double DistanceFromCoreFace
		{
			get
			{
				return _distanceFromCoreFace;
			}
			set
			{
				_distanceFromCoreFace = value;
				OnPropertyChanged(@"DistanceFromCoreFace");
			}
		}

		public bool FitOpeningInCompleteSplitSegment
		{
			get
			{
				return _fitOpeningInCompleteSplitSegment;
			}
			// The field is stored before EnableViewSections runs because the Start/End branch
			// reads it to choose between the minimum-spacing control and the openings section.
			set
			{
				_fitOpeningInCompleteSplitSegment = value;
				EnableViewSections(this.SplitSpacingTypeOption?.Value);
				OnPropertyChanged(@"FitOpeningInCompleteSplitSegment");
			}
		}

		public bool SplitBySegmentsAdditionally
		{
			get
			{
				return _splitBySegmentsAdditionally;
			}
			set
			{
				_splitBySegmentsAdditionally = value;
				OnPropertyChanged(@"SplitBySegmentsAdditionally");
			}
		}

		public bool LayoutInternalSegments
		{
			get
			{
				return _layoutInternalSegments;
			}
			set
			{
				_layoutInternalSegments = value;
				OnPropertyChanged(@"LayoutInternalSegments");
			}
		}

		/// <summary>
		/// intermediate stud spacing
		/// </summary>
		public double StudSpacing
		{
			get
			{
				return _studSpacing;
			}
			// Also announces MinWallLength because ValidateStudSpacing compares the two; the
			// notification makes bindings re-query the indexer for both, so an error shown on
			// either can clear when the other changes.
			set
			{
				_studSpacing = value;
				OnPropertyChanged(@"StudSpacing");
				OnPropertyChanged("MinWallLength");
			}
		}

		public double MaxStudSpacing
		{
			get
			{
				return _maxStudSpacing;
			}
			// Re-announces MinWallLength for the same reason, since this property's check uses
			// twice MinWallLength.
			set
			{
				_maxStudSpacing = value;
				OnPropertyChanged(@"MaxStudSpacing");
				OnPropertyChanged("MinWallLength");
			}
		}

		public bool IsSplitTabEnabled
		{
			get
			{
				return _isSplitTabEnabled;
			}
			set
			{
				_isSplitTabEnabled = value;
					// Reading SplitSpacingTypeOption here already fills in a default mode when
					// none is stored, so this branch applies only when the getter finds no
					// matching list entry; the sections are then recomputed for whichever mode is
					// current.
					if (SplitSpacingTypeOption == null)
					{
						SplitSpacingTypeOption = SplitTypesList.FirstOrDefault(x=>!x.Value.HasValue);
					}
					EnableViewSections(this.SplitSpacingTypeOption?.Value);

				OnPropertyChanged("IsSplitTabEnabled");
			}
		}

		public bool UseSmartWallsSplitLogicInSplitByParameterPriorityMode
		{
			get
			{
				return _useSmartWallsSplitLogicInSplitByParameterPriorityMode;
			}
			set
			{
				_useSmartWallsSplitLogicInSplitByParameterPriorityMode = value;
				OnPropertyChanged("UseSmartWallsSplitLogicInSplitByParameterPriorityMode");
			}
		}

		public bool SplitBySmartWallsLogicAfterFrameFinishedSplitting { get; set; }

		public double? PanelOrSheatLength
		{
			get
			{
				return _panelOrSheatHeight;
			}
			set
			{
				_panelOrSheatHeight = value;
				OnPropertyChanged("PanelOrSheatLength");
			}
		}

		public SpacingType StudSpacingType
		{
			get
			{
				return _studSpacingType;
			}
			set
			{
				_studSpacingType = value;
				OnPropertyChanged("StudSpacingType");
			}
		}

		public double Spacing
		{
			get
			{
				return _spacing;
			}
			set
			{
				_spacing = value;
				OnPropertyChanged("Spacing");
			}
		}

		public double DGL1
		{
			get
			{
				return _dGL1;
			}
			set
			{
				_dGL1 = value;
				OnPropertyChanged("DGL1");
			}
		}

		public double DGR1
		{
			get
			{
				return _dGR1;
			}
			set
			{
				_dGR1 = value;
				OnPropertyChanged("DGR1");
			}
		}

		public bool SameStartEndOffset
		{
			get
			{
				return _sameStartEndOffset;
			}
			set
			{
				_sameStartEndOffset = value;
				OnPropertyChanged("SameStartEndOffset");
			}
		}

		public double MinWallLength
		{
			get
			{
				return _minWallLength;
			}
			// Announces StudSpacing and MaxStudSpacing too, since both of their checks depend on
			// MinWallLength and need re-evaluating when it changes.
			set
			{
				_minWallLength = value;
				OnPropertyChanged("MinWallLength");
				OnPropertyChanged("StudSpacing");
				OnPropertyChanged("MaxStudSpacing");
			}
		}

		public SpacingTypeOption SplitSpacingTypeOption
		{
			// On first read with nothing stored, this picks the first list entry that has a Value,
			// which is AroundInserts in the list order. Each read then swaps the stored object for
			// the list's own entry with the same Value, so an option restored from XML is replaced
			// by the matching list instance; if no entry matches, the result is null.
			get
			{
				if (_splitSpacingTypeOption == null)
				{
					_splitSpacingTypeOption = SplitTypesList.FirstOrDefault(x=>x.Value.HasValue);
				}
				return _splitSpacingTypeOption = SplitTypesList.FirstOrDefault(x => x.Value == _splitSpacingTypeOption.Value);
			}
			// A null value stores the first list entry without a Value, if there is one.
			// EnableViewSections receives the incoming value's Value, so a null assignment
			// disables all sections.
			set
			{
				if (value != null)
				{
					_splitSpacingTypeOption = value;
				}
				else
				{
					_splitSpacingTypeOption = SplitTypesList.FirstOrDefault(x=>!x.Value.HasValue);
				}
				EnableViewSections(value?.Value);
				OnPropertyChanged("SplitSpacingTypeOption");
			}
		}

		[XmlIgnore]
		public List<SpacingTypeOption> SplitTypesList
		{
			get
			{
				return _splitTypesList;
			}
		}

		/// <summary>
		/// Builds the list once: the guard leaves an existing non-empty list untouched, which keeps
		/// entry identities stable for SplitSpacingTypeOption's lookup. Every entry built here
		/// carries a Value.
		/// </summary>
		private void GetSplitTypesList()
		{
			if (_splitTypesList?.Any() == true) return;
			_splitTypesList = new List<SpacingTypeOption>();
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.AroundInserts, Description = Localization.GetString(@"cSplitWallsByOpenings") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.MiddleOfInserts, Description = Localization.GetString(@"cSplitWallsByOpeningsMiddle") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.MiddleBetweenInserts, Description = Localization.GetString(@"cSplitWallsInMiddleBetweenOpeningEdges") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.MiddleOfInsertsAndMiddleBetweenInserts, Description = Localization.GetString(@"cSplitWallsInMiddleBetweenOpeningEdgesAndOpeningsMiddle") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.Start, Description = Localization.GetString(@"cSplitWallsFromStart") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.End, Description = Localization.GetString(@"cSplitWallsFromEnd") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.MaximalSpacing, Description = Localization.GetString(@"cSplitWallsByMaximalSpacing") });
			_splitTypesList.Add(new SpacingTypeOption() { Value = SpacingType.Both, Description = Localization.GetString(@"cSplitWallsFromBoth") });
		}

		#region Validation

		[XmlIgnore]
		public bool AllPropertiesValid
		{
			get { return allPropertiesValid; }
			// Raises PropertyChanged only on an actual change, so repeated indexer calls with the
			// same outcome do not notify.
			set
			{
				if (allPropertiesValid != value)
				{
					allPropertiesValid = value;
					OnPropertyChanged("AllPropertiesValid");
				}
			}
		}
		#endregion
		#region Notes
		[XmlIgnore]
		public Paragraph Notes { get; set; }
		/// <summary>
		/// The minimum length must be positive, but only while the wall settings section is
		/// visible; while it is hidden, this check always passes.
		/// </summary>
		private string ValidateMinWallLength()
		{
			if (this.IsVisibleWallSettings && MinWallLength <= 0)
			{
				return string.Format(Localization.GetString("messageLessOrEqualToZero"), Localization.GetString("textBlockMinimalLengthOfSplitedWall"));
			}
			return string.Empty;
		}

		/// <summary>
		/// Zero is allowed; only negative distances are rejected.
		/// </summary>
		private string ValidateDistanceFromCoreFace()
		{
			if (DistanceFromCoreFace < 0)
			{
				return string.Format(Localization.GetString("messageLessThenNumber"), Localization.GetString("textBlockDistanceFromCoreFace"), 0);
			}
			return string.Empty;
		}

		/// <summary>
		/// Rejects non-positive spacing first. With wall settings visible it also requires
		/// StudSpacing of at least MinWallLength, e.g. 2400 mm passes against a 1200 mm minimum but
		/// 1000 mm fails.
		/// </summary>
		private string ValidateStudSpacing()
		{
			if (StudSpacing <= 0)
			{
				return string.Format(Localization.GetString("messageLessOrEqualToZero"), Localization.GetString("textBlockStudSpacing"));
			}
			if (this.IsVisibleWallSettings && StudSpacing < MinWallLength)
			{
				return string.Format(Localization.GetString("messageLessThenNumber"), Localization.GetString("textBlockStudSpacing"), Localization.GetString("textBlockMinimalLengthOfSplitedWall"));
			}
			return string.Empty;
		}

		/// <summary>
		/// With wall settings visible the maximum must be at least twice MinWallLength: with a 1200
		/// mm minimum, 2400 mm passes and 2300 mm fails.
		/// </summary>
		private string ValidateMaxStudSpacing()
		{
			if (MaxStudSpacing <= 0)
			{
				return string.Format(Localization.GetString("messageLessOrEqualToZero"), Localization.GetString("textBlockMaximalStudSpacing"));
			}
			if (this.IsVisibleWallSettings && MaxStudSpacing < MinWallLength * 2)
			{
				return string.Format(Localization.GetString("messageMaxSpacngLessThenDoubleMinWall"), Localization.GetString("textBlockMaximalStudSpacing"), Localization.GetString("textBlockMinimalLengthOfSplitedWall"));
			}
			return string.Empty;
		}

		private string ValidateSpacing()
		{
			if (Spacing <= 0)
			{
				return string.Format(Localization.GetString("messageLessOrEqualToZero"), Localization.GetString("textBlockSpacing"));
			}
			return string.Empty;
		}


		#endregion
		#region IsVisible

		/// <summary>
		/// Visibility of fields
		/// </summary>
		[XmlIgnore]
		public bool IsVisibleCalculatedSpacing { get; set; }
		[XmlIgnore]
		public bool IsVisibleFirstLastSpacing { get; set; }
		[XmlIgnore]
		public bool IsVisibleWallSettings { get; set; }
		[XmlIgnore]
		public bool IsVisibleUseFamilyForLayoutCurves { get; set; }
		[XmlIgnore]
		public bool IsVisableSplitByRoofProfile { get; set; }

		/// <summary>
		/// Unlike the visibility flags, these enable flags notify on every set, because
		/// EnableViewSections changes them while the view is bound.
		/// </summary>
		[XmlIgnore]
		public bool IsOpeningsSectionEnabled
		{
			get
			{
				return _isOpeningsSectionEnabled;
			}
			set
			{
				_isOpeningsSectionEnabled = value;
				OnPropertyChanged("IsOpeningsSectionEnabled");
			}
		}

		[XmlIgnore]
		public bool IsSpacingControlEnabled
		{
			get
			{
				return _isSpacingControlEnabled;
			}
			set
			{
				_isSpacingControlEnabled = value;
				OnPropertyChanged("IsSpacingControlEnabled");
			}
		}
		[XmlIgnore]
		public bool IsMaxSpacingControlEnabled
		{
			get
			{
				return _isMaxSpacingControlEnabled;
			}
			set
			{
				_isMaxSpacingControlEnabled = value;
				OnPropertyChanged("IsMaxSpacingControlEnabled");
			}
		}
		[XmlIgnore]
		public bool IsMinSpacingControlEnabled
		{
			get
			{
				return _isMinSpacingControlEnabled;
			}
			set
			{
				_isMinSpacingControlEnabled = value;
				OnPropertyChanged("IsMinSpacingControlEnabled");
			}
		}
		[XmlIgnore]
		public bool IsOpeningInCompleteSegmentControlEnabled
		{
			get
			{
				return _isOpeningInCompleteSegmentControlEnabled;
			}
			set
			{
				_isOpeningInCompleteSegmentControlEnabled = value;
				OnPropertyChanged("IsOpeningInCompleteSegmentControlEnabled");
			}
		}
		[XmlIgnore]
		public bool IsVisableBySegments { get; set; }
		[XmlIgnore]
		public bool IsVisableSplitBySpacing { get; set; }
		[XmlIgnore]
		public bool IsVisableStudSpacing { get; set; }
		[XmlIgnore]
		public bool IsVisableMaximalStudSpacing { get; set; }
		[XmlIgnore]
		public bool IsVisableExpanderNotes { get; set; }

		#endregion
		#region GroupBoxTitles

		/// <summary>
		/// Names for Wall Settings
		/// </summary>
		[XmlIgnore]
		public string GroupBoxHeaderWallSettings { get; set; }
		[XmlIgnore]
		public string GroupBoxHeaderSplitByRoofProfile { get; set; }
		[XmlIgnore]
		public string GroupBoxHeaderSplitByIntersectingWalls { get; set; }
		[XmlIgnore]
		public string GroupBoxHeaderSplitBySpacing { get; set; }
		[XmlIgnore]
		public string GroupBoxHeaderCalculatedSpacing { get; set; }

		#endregion

		#endregion
		#region IDataErrorInfo methodes

		/// <summary>
		/// Always empty, because errors are reported only per property through the indexer.
		/// </summary>
		[XmlIgnore]
		public string Error
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Validates one named property, returning an empty string when valid or a localized
		/// message otherwise; unlisted names leave the result null and are recorded as valid. Each
		/// call records the outcome, recomputes AllPropertiesValid and calls
		/// CommandManager.InvalidateRequerySuggested so WPF re-evaluates command CanExecute states.
		/// </summary>
		public string this[string columnName]
		{
			get
			{
				string result = null;
				switch (columnName)
				{
					case @"MinWallLength":
						result = this.ValidateMinWallLength();
						break;
					case @"DistanceFromCoreFace":
						result = this.ValidateDistanceFromCoreFace();
						break;
					case @"StudSpacing":
						result = this.ValidateStudSpacing();
						break;
					case @"Spacing":
						result = this.ValidateSpacing();
						break;
					case @"MaxStudSpacing":
						result = this.ValidateMaxStudSpacing();
						break;
				}

				this.ValidProperties[columnName] = string.IsNullOrEmpty(result) ? true : false;
				this.ValidateProperties();
				System.Windows.Input.CommandManager.InvalidateRequerySuggested();
				return result;
			}
		}
		/// <summary>
		/// Any recorded failure makes the whole form invalid; an empty dictionary counts as valid.
		/// </summary>
		private void ValidateProperties()
		{
			foreach (var isPropertyValid in this.ValidProperties.Values)
			{
				if (!isPropertyValid)
				{
					this.AllPropertiesValid = false;
					return;
				}
			}
			this.AllPropertiesValid = true;
		}
		#endregion
		#region public memebers

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string name)
		{
			// Copies the delegate to a local so that a handler removed between the null check and
			// the call cannot cause a null invocation.
			PropertyChangedEventHandler handler = PropertyChanged;
			if (handler != null)
			{
				handler(this, new PropertyChangedEventArgs(name));
			}
		}

		/// <summary>
		/// A saved file wins over defaults. DisplayUnitSystem is not persisted, so it is set from
		/// the argument either way.
		/// </summary>
		public static SplitSettings Open(DisplayUnit displayUnitSystem)
		{
			SplitSettings newSplitSettings = ApplicationData.DeserializeXml(typeof(SplitSettings), GetFileName(displayUnitSystem)) as SplitSettings;
			if (newSplitSettings == null)
				newSplitSettings = new SplitSettings(displayUnitSystem);
			else
				newSplitSettings.DisplayUnitSystem = displayUnitSystem;
			// These validation types and the group header are imposed after loading, overriding
			// anything stored in the file.
			newSplitSettings.SplitByElementsConfig.WindowDistanceValidationType = ValidationType.LessOrEqual;
			newSplitSettings.SplitByElementsConfig.DoorDistanceValidationType = ValidationType.LessOrEqual;
			newSplitSettings.SplitByElementsConfig.GenerictDistanceValidationType = ValidationType.LessOrEqual;
			newSplitSettings.SplitByElementsConfig.SystemDistanceValidationType = ValidationType.LessOrEqual;
			newSplitSettings.SplitByElementsConfig.GroupBoxHeaderSplitByElements = Localization.GetString(@"groupBoxSplitByElements", @"Split by Openings");

			return newSplitSettings;
		}

		/// <summary>
		/// Writes to the file chosen by the current DisplayUnitSystem, so metric and imperial
		/// settings are kept apart.
		/// </summary>
		public void Save()
		{
			ApplicationData.SerializeXml(this, GetFileName(this.DisplayUnitSystem));
		}

		/// <summary>
		/// Copies by serializing to an XML string and deserializing it into a new SplitSettings,
		/// rather than copying members.
		/// </summary>
		public SplitSettings Dupblicate()
		{
			string serializedObject = Serializer.SerializeXml(this);
			return Serializer.DeserializeXml(serializedObject, typeof(SplitSettings), true) as SplitSettings;
		}

		/// <summary>
		/// Maps explicit SplitBy choices to their SpacingType; for any other SplitBy the caller's
		/// spacingType is returned unchanged, e.g. EndOffset gives End whatever spacingType was
		/// passed.
		/// </summary>
		public static SpacingType GetSpacingType(SplitBy splitType, SpacingType spacingType)
		{
			switch (splitType)
			{
				case SplitBy.SartOffset:
					return SpacingType.Start;
				case SplitBy.EndOffset:
					return SpacingType.End;
				case SplitBy.Both:
					return SpacingType.Both;
				case SplitBy.FreeBoth:
					return SpacingType.FreeBoth;
				case SplitBy.Middle:
					return SpacingType.Middle;
				case SplitBy.MaximalSpacing:
					return SpacingType.MaximalSpacing;
				default:
					return spacingType;
			}
		}

		/// <summary>
		/// Clears all five enable flags first so only those of the current mode stay set; a null
		/// mode leaves everything disabled.
		/// </summary>
		private void EnableViewSections(SpacingType? spacingType)
		{
			this.IsOpeningsSectionEnabled = false;
			this.IsOpeningInCompleteSegmentControlEnabled = false;
			this.IsSpacingControlEnabled = false;
			this.IsMaxSpacingControlEnabled = false;
			this.IsMinSpacingControlEnabled = false;
			if (!spacingType.HasValue) return;
			switch (spacingType.Value)
			{
				// These modes, and the three that follow, enable no section.
				case SpacingType.Middle:
				case SpacingType.FreeBoth:
				case SpacingType.FromSelected:
					break;
				case SpacingType.ArrayFromMiddle:
				case SpacingType.ByMiddleAndArray:
				case SpacingType.InHalf:
					break;
				case SpacingType.MiddleOfInserts:
				case SpacingType.AroundInserts:
				case SpacingType.MiddleBetweenInserts:
				case SpacingType.MiddleOfInsertsAndMiddleBetweenInserts:
					this.IsOpeningsSectionEnabled = true;
					break;
				// For Start or End, the minimum-spacing control is enabled when
				// FitOpeningInCompleteSplitSegment is false, and the openings section is enabled
				// instead when it is true.
				case SpacingType.Start:
				case SpacingType.End:
					this.IsOpeningInCompleteSegmentControlEnabled = true;
					this.IsSpacingControlEnabled = true;
					if (!this.FitOpeningInCompleteSplitSegment)
					{
						this.IsMinSpacingControlEnabled = true;
					}
					else
					{
						this.IsOpeningsSectionEnabled = true;
					}
					break;
				case SpacingType.MaximalSpacing:
					this.IsMaxSpacingControlEnabled = true;
					break;
				case SpacingType.Both:
				case SpacingType.ByMiddle:
				case SpacingType.InMiddle:
					this.IsMinSpacingControlEnabled = true;
					this.IsSpacingControlEnabled = true;
					break;
			}
		}
		#endregion
	}
}
