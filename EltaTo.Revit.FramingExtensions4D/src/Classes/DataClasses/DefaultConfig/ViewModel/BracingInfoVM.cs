/*
 * Exposes the settings of one brace (a BracingInfo) as a list of RuleParameterExtended entries for
 * editing, and writes the edits back. CreateRuleParameters builds the list from the wrapped object
 * and the Revit document and routes the list's change notifications to PropertyChangedMy.
 * PropertyChangedMy keeps dependent entries' read-only state in step with the entry that changed,
 * then forwards the change through PropertyChangedHandler. UpdateFromRuleParameters copies the
 * entry values back into the wrapped BracingInfo. CreateRuleParameters must run first, because the
 * other members read the list and the document it stores.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Utilities;
using Ac.Mui;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using System;
using Prism.Ioc;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.EventsHandlers;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Besides the base-class behaviour, adds brace-specific entries such as rotation, angle
    /// limits, cut types, offsets, corner-brace placement and frame side.
    /// </summary>
    public class BracingInfoVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// The wrapped settings: its values seed the entries, and UpdateFromRuleParameters writes
        /// the edited values back into it.
        /// </summary>
        public BracingInfo _base;

        /// <summary>
        /// Called at the end of PropertyChangedMy with the original sender and arguments. XmlIgnore
        /// keeps the delegate out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Set by CreateRuleParameters and read later by PropertyChangedMy and Validate, so it is
        /// null until that method has run.
        /// </summary>
        Document _doc;
        ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        /// <summary>
        /// Passed to the family filter and to the extend-ends entry. When true it also hides the
        /// cut-top-bottom-plate entry unless OPEN_ALL_TREE is set.
        /// </summary>
        bool _extendEndsIsEnabled;
        /// <summary>
        /// TAG defaults to "Brace" and changes to "CornerBrace" only for corner braces.
        /// </summary>
        public BracingInfoVM(BracingInfo bracingInfo, TypesFilter typesFilter, ConfigurationType ct, bool extendEndsIsEnabled) : base(bracingInfo, InjectAdditionalFilterIfNeeded(typesFilter), ct)
        {
            _extendEndsIsEnabled = extendEndsIsEnabled;
            _base = bracingInfo;
            if (bracingInfo.IsCornerBrace)
            {
                TAG = "CornerBrace";
            }
        }

        /// <summary>
        /// Must be static because it runs inside the base constructor call, before the instance
        /// exists. It returns the filter as given.
        /// </summary>
        static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter)
        {
            return typesFilter;
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// The value always comes from _base, and assignments have no effect.
        /// </summary>
        public string GroupName
        {
            get => _base.GroupName;
            set
            {
            }
        }

        bool _isVisible = true;
        [XmlIgnore]
        public bool IsVisible
        {
            get => _isVisible;
            set
            {
                _isVisible = value;
            }
        }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        /// <summary>
        /// Defaults to BracingStud, the same stud type that filters the frame-side choices in
        /// CreateRuleParameters.
        /// </summary>
        StudType _studsType = StudType.BracingStud;
        [XmlIgnore]
        public StudType StudsType
        {
            get => _studsType;
            set
            {
                _studsType = value;
            }
        }

        private string _tag = "Brace";
        [XmlIgnore]
        public string TAG
        {
            get => _tag;
            set => _tag = value;
        }

        /// <summary>
        /// Rebuilds the whole entry list from _base. Each block below creates one entry, sets its
        /// name, caption, current value as a string and data type, then adds it.
        /// UpdateFromRuleParameters later finds these entries by the same names, so a renamed entry
        /// must be renamed in both places.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct)
        {

            string valueToSameAs = "";
            _doc = doc;

            // A fresh collection replaces any earlier one. Its change handler is set before any
            // entry is added.
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                // The wrapper gets a removal action that detaches it from the collection's
                // PropertyChanged event.
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy, h => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }


            bool onlyRegularViews = true;
            // The base overload fills the entries shared with other framing types. Entries looked
            // up later by group-prefixed names, such as ruleBeamType, ruleDepth and ruleMaterial,
            // are not added in this method; the lookups below expect this call to have added them.
            CreateRuleParameters(_ruleParameters, doc, valueToSameAs, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, brace: true, _extendEndsIsEnabled), onlyRegularViews, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, brace: true));

            try
            {
                // First throws when no entry matches. The inner catch lets a missing beam-type
                // entry skip type filling without also skipping the depth step below.
                try
                {
                    RuleParameterExtended ruleParameterA = RuleParameters.First<RuleParameterExtended>(x => x.Name == this._base.GroupName + "ruleBeamType");
                    if (ruleParameterA != null)
                    {
                        DefaultSettingsUtilities.FillBeamTypes(doc, _typesFilter, MaterialClassTypes, GLOBAL_STATE.GetCurrentStructuralMaterialType(), ruleParameterA, GLOBAL_STATE.GetFamilyFilter(doc, ct, brace: true, _extendEndsIsEnabled), ct, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, brace: true));
                    }
                }
                catch { }

                // The outer catch absorbs a missing depth entry, so the brace-specific entries
                // after this block are still added.
                if (GLOBAL_SETTINGS.DEPTH_OF_BEAM_IS_ALWAYS_READONLY)
                {
                    RuleParameters.First<RuleParameterExtended>(x => x.Name == this._base.GroupName + "ruleDepth").ReadOnly = true;
                }
            }
            catch { }


            {
                var rp = new RuleParameterExtended();
                // Read-only only when the flag is set and the configuration is not Wood. For
                // example, flag on with Wood gives an editable entry; flag on with any other type
                // gives a read-only entry.
                rp.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD && ct != ConfigurationType.Wood;
                rp.Name = "ruleRotate90";
                rp.Caption = Localization.GetString("globalCaptionRotate90");
                rp.ValueString = Convert.ToString(this._base.Rotate90);
                rp.SetDataType(typeof(bool));
                _ruleParameters.Add(rp);
            }

            // The extend-ends entry is built by the base helper from the group name and the
            // enabled flag.
            _ruleParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsIsEnabled));

            {
                var rp = new RuleParameterExtended();
                // Unlike Rotate90, this follows the flag alone, whatever the configuration type.
                rp.ReadOnly = GLOBAL_SETTINGS.ROTATE180_READONLY_WOOD;
                rp.Name = "ruleRotate180";
                rp.Caption = Localization.GetString("globalCaptionRotate180");
                rp.ValueString = Convert.ToString(this._base.Rotate180);
                rp.SetDataType(typeof(bool));
                _ruleParameters.Add(rp);
            }


            {
                // Angle entries are created from the stored angle and the document, and are read
                // back with GetAngleValueDouble in UpdateFromRuleParameters.
                var ruleParameter = RuleParameterExtended.CreateDoubleAngleParameter("ruleMinAngle", Localization.GetString("globalCaptionMinimumAngle"), _base.MinimumAngle, doc);
                ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validate);
                _ruleParameters.Add(ruleParameter);
            }
            {
                var ruleParameter = RuleParameterExtended.CreateDoubleAngleParameter("ruleMaxAngle", Localization.GetString("globalCaptionMaximumAngle"), _base.MaximumAngle, doc);
                ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validate);
                _ruleParameters.Add(ruleParameter);
            }
            {
                var rp = new RuleParameterExtended();
                // Example: with extend ends enabled and OPEN_ALL_TREE off, the entry is hidden.
                // Its value is still read back in UpdateFromRuleParameters.
                rp.IsVisible = !_extendEndsIsEnabled || GLOBAL_SETTINGS.OPEN_ALL_TREE;
                rp.ReadOnly = false;
                rp.Name = "ruleCutTopBottomPlate";
                rp.Caption = FramingLocalizationUtils.GetString("globalCutTopBottomPlate");
                rp.ValueString = Convert.ToString(this._base.CutTopBottomPlates);
                rp.SetDataType(typeof(bool));
                _ruleParameters.Add(rp);
            }

            CreateTypePreviewRuleParameter(_ruleParameters, doc, ct);

            {
                var rp = new RuleParameterExtended();
                rp.Name = "ruleArrayCutType";
                rp.Caption = FramingLocalizationUtils.GetString("globalCaptionCutStuds");
                // The keys are the enum member names, and ValueString is set to one of them.
                // UpdateFromRuleParameters turns it back into the enum with Enum.Parse, so key and
                // value must stay in the same name form.
                foreach (BridgingCutType item in Enum.GetValues(typeof(BridgingCutType)))
                {
                    rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), item), BridgingCutTypeUtils.GetCutTypeCaption(item, BridgingCutTypeSubTypes.BracingVertical));
                }
                rp.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutType);
                rp.SetDataType(typeof(string));
                _ruleParameters.Add(rp);
            }

            {
                var rp = new RuleParameterExtended();
                rp.Name = "ruleCutNoggingType";
                rp.Caption = Localization.GetString("globalCaptionBracingCutBridgingNogging");
                // Same keys as the vertical cut list. Only the captions differ, through the
                // BracingNogging subtype.
                foreach (BridgingCutType item in Enum.GetValues(typeof(BridgingCutType)))
                {
                    rp.AddKeyValue(Enum.GetName(typeof(BridgingCutType), item), BridgingCutTypeUtils.GetCutTypeCaption(item, BridgingCutTypeSubTypes.BracingNogging));
                }
                rp.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutTypeNogging);
                rp.SetDataType(typeof(string));
                _ruleParameters.Add(rp);
            }
            {
                var property = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBrace");
                // Only the caption changes for a corner brace. The entry name and stored field
                // stay the same.
                if (_base.IsCornerBrace)
                {
                    property = FramingLocalizationUtils.GetString("globalCaptionHorizontalOffsetBraceCornerBrace");
                }
                var ruleParameter = RuleParameterExtended.CreateLength(doc, "ruleHorizontalOffset", property, _base.HorizontalOffset, valueToSameAs, true, false, "");
                ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validator.ValidateDouble);
                _ruleParameters.Add(ruleParameter);
            }
            {
                var ruleParameter = RuleParameterExtended.CreateLength(doc, "ruleVerticalOffset", FramingLocalizationUtils.GetString("globalCaptionVerticalOffsetBrace"), _base.VerticalOffset, valueToSameAs, true, false, "");
                ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validator.ValidateDouble);
                _ruleParameters.Add(ruleParameter);
            }
            if (_base.IsCornerBrace)
            {
                // These two entries exist only for corner braces. UpdateFromRuleParameters reads
                // them back under the same IsCornerBrace check.
                RuleParameterExtended rpCornerBracePlacementType = new RuleParameterExtended() { Name = "ruleCornerBracePlacementType", Caption = FramingLocalizationUtils.GetString("globalCornerBracePlacementType") };
                foreach (CornerBracePlacementType item in Enum.GetValues(typeof(CornerBracePlacementType)))
                {
                    rpCornerBracePlacementType.AddKeyValue(Enum.GetName(typeof(CornerBracePlacementType), item), item.GetDescription());
                }
                rpCornerBracePlacementType.ValueString = Enum.GetName(typeof(CornerBracePlacementType), _base.CornerBracePlacementType);
                rpCornerBracePlacementType.SetDataType(typeof(string));
                _ruleParameters.Add(rpCornerBracePlacementType);
                {
                    var ruleParameter = RuleParameterExtended.CreateDoubleAngleParameter("ruleCornerBraceSlope", Localization.GetString("globalCaptionAngle"), _base.CornerBraceSlope, doc);
                    ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validator.ValidateAngle);
                    _ruleParameters.Add(ruleParameter);
                    // Calling the handler directly sets the slope entry's initial read-only state
                    // from the loaded placement type. It has to run after the slope entry is
                    // added, because the handler looks that entry up by name. The null event
                    // arguments are passed on to PropertyChangedHandler as they are.
                    PropertyChangedMy(rpCornerBracePlacementType, null);
                }
            }


            RuleParameterExtended ruleParameterS = new RuleParameterExtended() { Name = "addToSideRule", Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide") };
            foreach (BraceAddPossiton item in Enum.GetValues(typeof(BraceAddPossiton)))
            {
                // Only positions that IsValidForUserInterface accepts for BracingStud become
                // choices, while ValueString is set from the stored AddToSide as it is.
                if (item.IsValidForUserInterface(StudType.BracingStud))
                {
                    ruleParameterS.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), item), item.GetCaption(StudType.BracingStud));
                }
            }
            ruleParameterS.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
            ruleParameterS.SetDataType(typeof(string));
            _ruleParameters.Add(ruleParameterS);

            {
                var ruleParameter = RuleParameterExtended.CreateLength(doc, "ruleMaxSearchDistance", Localization.GetString("globalCaptionMaxSearchDistance"), _base.MaxSearchDistance, valueToSameAs, true, false, "");
                // Hidden from the user, but still read back into MaxSearchDistance by
                // UpdateFromRuleParameters.
                ruleParameter.IsVisible = false;
                ruleParameter.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string?>(Validator.ValidateDouble);
                _ruleParameters.Add(ruleParameter);
            }
            {
                var rp = new RuleParameterExtended() { Name = "ruleBuildInPlace", Caption = Localization.GetString("labelBuildInPlace"), ValueString = Convert.ToString(this._base.BuildInPlace) };
                rp.SetDataType(typeof(bool));
                _ruleParameters.Add(rp);
            }

        }
        /// <summary>
        /// Handles changes from entries only; other senders are ignored completely, including the
        /// forwarding at the end. The base-class handler runs first for every entry, and then any
        /// brace-specific dependency is applied.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended parameter)
            {
                base.PropertyChanged(parameter, _doc, RuleParameters);
                if (parameter.Name == "insertBracing_Rule")
                {
                    // The inverse of the insert flag: unticking insertBracing_Rule makes the
                    // dependent entries read-only, and ticking it makes them editable again.
                    bool value = !parameter.GetValueBoolean();
                    SetReadOnly(GroupName, value);
                }
                else if (parameter.Name == _base.GroupName + "ruleMaterial")
                {
                    // Parses the material entry's value as a StructuralMaterialType name. This
                    // branch has no catch, so a missing entry or an unknown name throws out of the
                    // handler.
                    var materialType = (StructuralMaterialType)Enum.Parse(typeof(StructuralMaterialType), RuleParameters.First(x => x is not null && x.Group == _base.GroupName && x.Name == _base.GroupName + "ruleMaterial").GetValueString());
                    var ruleParameterWest = RuleParameters.First<RuleParameterExtended>(x => x.Name == "ruleCutTopBottomPlate");
                    if (ruleParameterWest is not null)
                    {
                        if (materialType == StructuralMaterialType.Steel)
                        {
                            // Steel forces plate cutting on and locks the entry. Any other
                            // material unlocks it but keeps whatever value it had.
                            ruleParameterWest.ValueString = Convert.ToString(true);
                            ruleParameterWest.ReadOnly = true;
                        }
                        else
                        {
                            ruleParameterWest.ReadOnly = false;
                        }
                    }
                }
                else if (parameter.Name == "ruleCornerBracePlacementType")
                {
                    var ruleParameterCornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope");
                    if (ruleParameterCornerBraceSlope is not null)
                    {
                        // With BothEndsByOffsets the slope is locked. With any other placement
                        // type it can be edited.
                        ruleParameterCornerBraceSlope.ReadOnly = GetCornerBracePlacementType() == CornerBracePlacementType.BothEndsByOffsets;
                    }
                }
                if (PropertyChangedHandler != null)
                {
                    PropertyChangedHandler(sender, e);
                }
            }
        }

        /// <summary>
        /// Each lookup has its own try, so a missing entry is skipped without stopping the others.
        /// The group argument is not used in the lookups.
        /// </summary>
        public void SetReadOnly(string group, bool readOnly)
        {
            try { RuleParameters.First<RuleParameterExtended>(x => x.Name == "ruleExternalSide").ReadOnly = readOnly; } catch { }
            try { RuleParameters.First<RuleParameterExtended>(x => x.Name == "ruleMinAngle").ReadOnly = readOnly; } catch { }
            try { RuleParameters.First<RuleParameterExtended>(x => x.Name == "ruleMaxAngle").ReadOnly = readOnly; } catch { }
            try { RuleParameters.First<RuleParameterExtended>(x => x.Name == "ruleRotate180").ReadOnly = readOnly; } catch { }
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Runs the base overload first for the shared fields, then copies the brace-specific
        /// fields. Each field sits in its own try block, so an entry that is missing or fails to
        /// parse leaves only that field unchanged.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            UpdateFromRuleParameters(_ruleParameters, doc, false);
            try { _base.CutType = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleArrayCutType").GetValueString()); } catch { }
            try { _base.CutTypeNogging = (BridgingCutType)Enum.Parse(typeof(BridgingCutType), _ruleParameters.FindParameter("ruleCutNoggingType").GetValueString()); } catch { }
            // Lengths and angles pass the current stored value as the fallback argument of the
            // conversion.
            try { _base.HorizontalOffset = RuleParameters.FindParameter("ruleHorizontalOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.HorizontalOffset); } catch { }
            try { _base.VerticalOffset = RuleParameters.FindParameter("ruleVerticalOffset").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.VerticalOffset); } catch { }
            try { _base.MaxSearchDistance = RuleParameters.FindParameter("ruleMaxSearchDistance").GetLenghtValueDoubleFromDoubleOfFractional(doc, _base.MaxSearchDistance); } catch { }
            try { _base.Rotate90 = _ruleParameters.FindParameter("ruleRotate90").GetValueBoolean(); } catch { }
            try { _base.Rotate180 = _ruleParameters.FindParameter("ruleRotate180").GetValueBoolean(); } catch { }
            try { _base.InsertBraces = _ruleParameters.FindParameter("insertBracing_Rule").GetValueBoolean(); } catch { }
            try { _base.ExternalSide = _ruleParameters.FindParameter("ruleExternalSide").GetValueBoolean(); } catch { }
            try { _base.MinimumAngle = RuleParameters.FindParameter("ruleMinAngle").GetAngleValueDouble(doc, _base.MinimumAngle); } catch { }
            try { _base.MaximumAngle = RuleParameters.FindParameter("ruleMaxAngle").GetAngleValueDouble(doc, _base.MaximumAngle); } catch { }
            try { _base.CutTopBottomPlates = _ruleParameters.FindParameter("ruleCutTopBottomPlate").GetValueBoolean(); } catch { }
            try { _base.BuildInPlace = _ruleParameters.FindParameter("ruleBuildInPlace").GetValueBoolean(); } catch { }
            try
            {
                // Corner-brace fields are read only for corner braces, which are the only ones
                // that have these entries.
                if (_base.IsCornerBrace)
                {
                    _base.CornerBracePlacementType = GetCornerBracePlacementType();
                }
            }
            catch { }

            try
            {
                if (_base.IsCornerBrace)
                {
                    _base.CornerBraceSlope = RuleParameters.FindParameter("ruleCornerBraceSlope").GetAngleValueDouble(doc, _base.CornerBraceSlope);
                }
            }
            catch { }

            // The frame side is parsed back from the enum name stored as the entry's value.
            try { _base.AddToSide = (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton), _ruleParameters.FindParameter("addToSideRule").GetValueString()); } catch { }
        }

        /// <summary>
        /// Throws if the entry is missing or its value is not a CornerBracePlacementType name. The
        /// calls in UpdateFromRuleParameters are wrapped in try blocks.
        /// </summary>
        private CornerBracePlacementType GetCornerBracePlacementType()
        {
            return (CornerBracePlacementType)Enum.Parse(typeof(CornerBracePlacementType), _ruleParameters.FindParameter("ruleCornerBracePlacementType").GetValueString());
        }

        /// <summary>
        /// Returns a message for an invalid value, or null if there is none. It checks only the
        /// entry named deltaY_Rule and returns null for every other name; any exception also gives
        /// null.
        /// </summary>
        public string? Validate(Document doc, RuleParameterExtended rp)
        {
            string? strReturn = null;
            try
            {
                // A sentinel passed as the conversion fallback, so a result equal to it marks
                // input that could not be read as a length.
                var errorValue = -9.912399E6;
                if (rp.Name == "deltaY_Rule")
                {
                    double deltaY = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, errorValue);
                    if (deltaY.IsDoublesEqual(errorValue))
                    {
                        strReturn = Localization.GetString("messageEnterNumericValue");
                    }
                    // A negative length sets the positive-value message.
                    if (deltaY < 0)
                    {
                        strReturn = Localization.GetString("messageEnterPossitiveNumericValue");
                    }
                }
            }
            catch
            {
            }
            return strReturn;
        }

    }
}
