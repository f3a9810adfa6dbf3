/*
 * Turns the settings of a cut-openings nogging, held in one shared NoggingInfo, into an editable
 * list of rule parameters and writes the edits back. CreateRuleParameters must run first. It
 * builds the list from the NoggingInfo, adds the per-array parameters suffixed "1" and "2" in a
 * two-column group, and hooks PropertyChangedMy to the list. PropertyChangedMy reacts to edits by
 * switching read-only states and captions of dependent parameters, then passes the event on to
 * PropertyChangedHandler. UpdateFromRuleParameters copies the values back into the same
 * NoggingInfo, using separate try blocks so one failed read does not block the others.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using Ac.Mui;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;

public class CutOpeningsInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
{
    /// <summary>
    /// The NoggingInfo that is read by CreateRuleParameters and written by
    /// UpdateFromRuleParameters; _base1 exposes this same field.
    /// </summary>
    private NoggingInfo _base;
    public NoggingInfo _base1
    {
        get => _base;
        set => _base = value;
    }
    
	/// <summary>
	/// Null until CreateRuleParameters runs; SetReadOnly and UpdateFromRuleParameters look
	/// parameters up in it by name.
	/// </summary>
	private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
	private Document _doc;

	
	/// <summary>
	/// The setter only swaps the field and does not attach PropertyChangedMy to the new collection.
	/// </summary>
	public ObservableCollectionEx<RuleParameterExtended> RuleParameters
	{
		get => _ruleParameters;
		set
		{
			_ruleParameters = value;
		}
	}
    /// <summary>
    /// Called by PropertyChangedMy after it has updated dependent parameters, so outside listeners
    /// see those states already changed.
    /// </summary>
    [XmlIgnore]
    public  PropertyChangedEventHandler PropertyChangedHandler;

    private bool _isCustomNoggingBlock = true;

    [XmlIgnore]
    public bool IsVisible { get; set; } = true;

    /// <summary>
    /// ColumnOne holds Array1's parameters and ColumnTwo holds Array2's; the group is replaced on
    /// each CreateRuleParameters call so earlier entries are not kept.
    /// </summary>
    private RuleParametersTwoColumnsGroup TwoColumnsParameters { get; set; } = new RuleParametersTwoColumnsGroup("", "");
    [XmlIgnore]
    public StudType StudsType { get; set; } = StudType.CutOpeningStud;
    /// <summary>
    /// ct is stored here as well as passed to the base, because CreateRuleParameters hands it to
    /// each array.
    /// </summary>
    public CutOpeningsInfoVM(NoggingInfo noggingInfo, TypesFilter typesFilter,ConfigurationType ct):base(noggingInfo, typesFilter,ct)
    {
        this.ct = ct;
        _base = noggingInfo;
    }

    private readonly ConfigurationType ct;

    /// <summary>
    /// Rebuilds the whole list on every call, and the add order sets the display order: three
    /// booleans, the hidden cut type, three crossing booleans, then the two-column array group. The
    /// names used here are the ones that PropertyChangedMy, SetReadOnly and
    /// UpdateFromRuleParameters look for.
    /// </summary>
    public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
		{
			_doc = doc;
			_ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
			TwoColumnsParameters = new RuleParametersTwoColumnsGroup("", "");
			
			// With USE_WEAK_EVENTS, PropertyChangedMy is wrapped by MakeWeakSpecial together with
			// a callback that unsubscribes it from _ruleParameters.PropertyChanged; otherwise the
			// method is attached directly.
			if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
			{
				_ruleParameters.SetPropertyChangedEventHandler(
					EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
						(h) => _ruleParameters.PropertyChanged -= h));
			}
			else
				_ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
			
			// Starting values come from _base; rotateBySlope and ruleCrossVerticalCripple also
			// receive GLOBAL_SETTINGS.OPEN_ALL_TREE.
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("insertNoggings_Rule",
				Localization.GetString( "globalCaptionUseCutOpenings"), _base.InsertNoggings));
			
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("rotateBySlope",
				Localization.GetString("globalCaptionRotateBySlope"), _base.RotateBySlope,GLOBAL_SETTINGS.OPEN_ALL_TREE));
			
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("cutBracing_Rule",
				Localization.GetString("globalCaptionUseCutBracing"), _base.CutBracing));
			
			_ruleParameters.Add(CreateArrayCutTypeRule());

			// The "1" and "2" suffixes give names such as ruleArrayType1 and ruleArrayOffset2,
			// which the event handler and SetReadOnly match on.
			TwoColumnsParameters.ColumnOne.Add(_base.Array1
				.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, "", ct, "1",false,false));
			TwoColumnsParameters.ColumnTwo.Add(_base.Array2
				.CreateRuleParameters(StudsType, _base.RotateBySlope, doc, "", ct, "2", false, false));

			
			
			
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossDiagonalCripple", FramingLocalizationUtils.GetString("globalCaptionCutDiagonalCripple", ""), _base.CrossDiagonalCrippleStuds));
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossVerticalCripple", FramingLocalizationUtils.GetString("globalCaptionCutVerticalCripple", ""), _base.CrossVerticalCrippleStuds,GLOBAL_SETTINGS.OPEN_ALL_TREE));
			_ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("ruleCrossTopToStud", FramingLocalizationUtils.GetString("globalCaptionCutTopToStud", ""), _base.CrossTopBottomToStud));

			
			_ruleParameters.Add(
				TwoColumnsParameters);
		}

		/// <summary>
		/// Builds a hidden choice parameter with one key for each BridgingCutType member. The key
		/// is the member name and its caption comes from BridgingCutTypeUtils with the Default
		/// subtype. The value is the name of the current CutType, so Enum.Parse in
		/// UpdateFromRuleParameters turns it back into the same member.
		/// </summary>
		private RuleParameterExtended CreateArrayCutTypeRule()
		{
			RuleParameterExtended parameterExtended = new RuleParameterExtended();
			parameterExtended.IsVisible = false;
			parameterExtended.Name = "ruleArrayCutType";
			parameterExtended.Caption = Localization.GetString("globalCaptionCutType");
			foreach (BridgingCutType value in Enum.GetValues(typeof(BridgingCutType)))
			{
				parameterExtended.AddKeyValue(Enum.GetName(typeof(BridgingCutType),value),  BridgingCutTypeUtils.GetCutTypeCaption(value, BridgingCutTypeSubTypes.Default), "");
			}

			parameterExtended.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
			parameterExtended.SetDataType(typeof(string));
			return parameterExtended;
		}

		/// <summary>
		/// Lets the base class read its part first, then reads the cut type, the arrays and the
		/// booleans, each in its own try block.
		/// </summary>
		public void UpdateFromRuleParameters(Document doc)
		{
			UpdateFromRuleParameters(_ruleParameters, doc, false);
			try
			{

				// Any exception from the lookup or from parsing leaves CutType, and both arrays'
				// cut types, at their previous values.
				_base.CutType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleArrayCutType").GetValueString());

				// Both arrays take the shared cut type, so after a successful parse all three
				// always match.
				_base.Array1.CutType = _base.CutType;
				_base.Array2.CutType = _base.CutType;
			}
			catch
			{
			}

			try
			{
				// When reading or parsing throws, CutEndsType falls back to the CutType settled
				// just above.
				_base.CutEndsType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType),_ruleParameters.GetValueStringForParameter("ruleArrayCutEndsType"));
			}
			catch
			{
				_base.CutEndsType = _base.CutType;
			}

			try
			{
				// Each array reads its own suffixed parameters from the full list; if Array1
				// throws, Array2 is not updated.
				_base.Array1.UpdateFromRuleParameters(RuleParameters, doc, "1");
				_base.Array2.UpdateFromRuleParameters(RuleParameters, doc, "2");
			}
			catch
			{
			}

			try
			{
				// The current value is passed as the second argument. All six reads share one try
				// block, so an exception stops every read after it.
				_base.InsertNoggings = _ruleParameters.UpdateBoolean("insertNoggings_Rule", _base.InsertNoggings);
				_base.CutBracing = _ruleParameters.UpdateBoolean("cutBracing_Rule", _base.CutBracing);
				_base.RotateBySlope = _ruleParameters.UpdateBoolean("rotateBySlope", _base.RotateBySlope);
	
				_base.CrossDiagonalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossDiagonalCripple", _base.CrossDiagonalCrippleStuds);
				_base.CrossVerticalCrippleStuds = _ruleParameters.UpdateBoolean("ruleCrossVerticalCripple", _base.CrossVerticalCrippleStuds);
				_base.CrossTopBottomToStud = _ruleParameters.UpdateBoolean("ruleCrossTopToStud", _base.CrossTopBottomToStud);
			}
			catch
			{
			}
		}

		/// <summary>
		/// Handles only senders that are RuleParameterExtended; other senders are neither handled
		/// nor forwarded. For example, unchecking insertNoggings_Rule makes GetValueBoolean false,
		/// so SetReadOnly(true) locks the dependent parameters.
		/// </summary>
		public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
		{
			try
			{
				RuleParameterExtended ruleParameterExtended = sender as RuleParameterExtended;
				if (ruleParameterExtended != null)
				{
					if (ruleParameterExtended.Name == "insertNoggings_Rule")
					{
						SetReadOnly(!ruleParameterExtended.GetValueBoolean());
					}
					else if(ruleParameterExtended.Name=="rotateBySlope")
					{
						// Passes the new rotateBySlope value to NoggingInfoVM, which adjusts the
						// offset-calculation options in the same list.
						NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(RuleParameters, ruleParameterExtended.GetValueBoolean());
					}
					else if (ruleParameterExtended.Name == "ruleArrayType1")
					{
						try
						{
							// An array type of None locks the offset, spacing and number. Any
							// other type unlocks them and relabels the offset to name the face or
							// centre it is measured from.
							ArrayFromTopBottom arrayFromTopBottom = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), RuleParameters.FindParameter("ruleArrayType1").GetValueString());
							if (arrayFromTopBottom == ArrayFromTopBottom.None)
							{
								RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", readOnly: true);
								RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", readOnly: true);
								RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", readOnly: true);
							}
							else
							{
								RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", readOnly: false);
								RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", readOnly: false);
								RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", readOnly: false);
							}

							if (arrayFromTopBottom == ArrayFromTopBottom.FromTop)
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
									FramingLocalizationUtils.GetString(
										"globalCaptionOffsetFromTopFace", ""));

							}
							else if (arrayFromTopBottom == ArrayFromTopBottom.FromBottom)
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
									FramingLocalizationUtils.GetString(
										"globalCaptionOffsetFromBottomFace", ""));

							}
							else if (arrayFromTopBottom == ArrayFromTopBottom.FromMiddle)
							{

								RuleParameters.SetCaptionForParameter("ruleArrayOffset1",
									FramingLocalizationUtils.GetString(
										"globalCaptionOffsetFromCenterOfFrame", ""));

							}
							else
							{
								// Any other member, including None, gets the plain offset caption.
								RuleParameters.SetCaptionForParameter("ruleArrayOffset1", Localization.GetString("globalCaptionOffset"));
							}
						}
						catch
						{
						}
					}
					else if (ruleParameterExtended.Name == "ruleArrayType2")
					{
						// Same rules as for array 1, applied to the parameters suffixed "2".
						try
						{
							ArrayFromTopBottom arrayFromTopBottom = (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), RuleParameters.FindParameter("ruleArrayType2").GetValueString());
							if (arrayFromTopBottom == ArrayFromTopBottom.None)
							{
								RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", readOnly: true);
								RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", readOnly: true);
								RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", readOnly: true);
							}
							else
							{
								RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", readOnly: false);
								RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", readOnly: false);
								RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", readOnly: false);
							}

							if (arrayFromTopBottom == ArrayFromTopBottom.FromTop)
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFace", ""));
							}
							else if (arrayFromTopBottom == ArrayFromTopBottom.FromBottom)
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFace", ""));
							}
							else if (arrayFromTopBottom == ArrayFromTopBottom.FromMiddle)
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset2", FramingLocalizationUtils.GetString("globalCaptionOffsetFromCenterOfFrame", ""));
							}
							else
							{
								RuleParameters.SetCaptionForParameter("ruleArrayOffset2", Localization.GetString("globalCaptionOffset"));
							}
						}
						catch
						{
						}
					}

					// Still reached when the inner try has caught an error, so listeners are told
					// of every change made to a RuleParameterExtended.
					if (PropertyChangedHandler != null)
					{
						PropertyChangedHandler(sender, e);
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// With readOnly true, every array, cut-type, slope and crossing parameter is locked. With
		/// readOnly false, the type selectors and booleans unlock, but an array's detail parameters
		/// stay locked while its type is None. Example: readOnly false and ruleArrayType1 = None
		/// give isOff true, so ruleArrayOffset1 stays locked. insertNoggings_Rule and
		/// cutBracing_Rule are never changed here.
		/// </summary>
		public void SetReadOnly(bool readOnly)
        {
            try
            {
                try
                {
	                // If this parse throws, the rest of this try block, including all of array 2,
	                // is skipped, but the try block below still runs.
	                var isOff = ((ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType1").GetValueString()) == ArrayFromTopBottom.None);
	                
	                if (readOnly)
		                isOff = readOnly;
				      RuleParameters.SetReadOnlyForParameter("ruleArrayType1",readOnly);
				     RuleParameters.SetReadOnlyForParameter("ruleArrayOffset1", isOff);
					 RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", isOff);
					 RuleParameters.SetReadOnlyForParameter("ruleArrayNumber1", isOff);
					 RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo1",isOff);

					 RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom1", isOff);
					 RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop1", isOff);

					var isOff2 = ((ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom), _ruleParameters.FindParameter("ruleArrayType2").GetValueString()) == ArrayFromTopBottom.None);

					if (readOnly)
						isOff2 = readOnly;
					RuleParameters.SetReadOnlyForParameter("ruleArrayType2", readOnly);
					RuleParameters.SetReadOnlyForParameter("ruleArrayOffset2", isOff2);
					 RuleParameters.SetReadOnlyForParameter("ruleArraySpacing2", isOff2);
					 RuleParameters.SetReadOnlyForParameter("ruleArrayNumber2", isOff2);
					 RuleParameters.SetReadOnlyForParameter("ruleMeasureOffsetsTo2",isOff2);
					 
					 RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromBottom2", isOff2);
					 RuleParameters.SetReadOnlyForParameter("ruleBuildInPlaceFromTop2", isOff2);
                }
                catch
                {
                }
                // Kept apart from the array block so the general parameters are still set when an
                // array type cannot be parsed.
                try
                {
				    RuleParameters.SetReadOnlyForParameter("ruleArrayCutType", readOnly);
				    RuleParameters.SetReadOnlyForParameter("rotateBySlope", readOnly);
					RuleParameters.SetReadOnlyForParameter("ruleCrossDiagonalCripple", readOnly);
							RuleParameters.SetReadOnlyForParameter("ruleCrossVerticalCripple", readOnly);
							RuleParameters.SetReadOnlyForParameter( "ruleCrossTopToStud", readOnly);
                }
                catch
                {
                }
            }
            catch
            {
            }
        }


        /// <summary>
        /// Reads and writes go straight through to the shared NoggingInfo.
        /// </summary>
        public string GroupName
        {
	        get => _base.GroupName;
	        set => _base.GroupName = value;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        [XmlIgnore]
        public string TAG
        {
	        get { return "Nogging"; }
	        set { }
        }
        public string DisplayName { get; set; }
    }
