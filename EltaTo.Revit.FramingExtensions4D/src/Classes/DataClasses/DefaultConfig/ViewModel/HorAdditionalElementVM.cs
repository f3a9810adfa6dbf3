/*
 * Builds and maintains the editable rule-parameter list for a horizontal additional element and
 * writes the edited values back into its settings. The constructor picks the types filter and
 * keeps the AdditionalElementCreateData and its NoggingInfo. The caller sets showReason and then
 * calls CreateRuleParameters, which fills the list, preselects a beam type, hides several array
 * rules and inserts extra rules before rules it finds by name. PropertyChangedMy reacts to each
 * edited rule, keeping captions, read-only flags and tooltip ranges in step, and forwards the
 * notification to PropertyChangedHandler. UpdateFromRuleParameters later copies the values back
 * into the same settings objects, looking rules up by the same name strings, so names must stay in
 * step across all these methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.ElementExtentions.StorageClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Nogging;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.Search;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Utilities;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using HelixToolkit.Wpf;

using EltaTo.Revit.FramingExtensions4D.Classes;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.CommonControls.Filtering.Implementations;
using EltaTo.Wpf.Extensions.EventsHandlers;
using System.Windows.Input;
using EltaTo.Wpf.Extensions.Base;
using System.Xml.Serialization;
using EltaTo.Revit.Extentions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using System.ComponentModel;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    public class HorAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// The NoggingInfo held inside the create data; UpdateFromRuleParameters edits it in place
        /// rather than replacing it.
        /// </summary>
        private readonly NoggingInfo _noggingSettings;
        private readonly AdditionalElementCreateData _createData;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        private bool _isVisible = true;

        /// <summary>
        /// Passed to Array1.CreateRuleParameters, so it shapes which array rules are built.
        /// </summary>
        private StudType _studsType = StudType.HorAdditionalElementStud;

        /// <summary>
        /// Receives every notification that PropertyChangedMy handles, with the original sender and
        /// event args, after this class has reacted to it.
        /// </summary>
        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Set in CreateRuleParameters; Validate, PropertyChangedMy and
        /// IsPickElementForOffsetEnabled read it, so they depend on that call having run first.
        /// </summary>
        private Document _doc;

        [XmlIgnore] private TotalFrame _frame;

        /// <summary>
        /// Read by CreateRuleParameters to decide whether the number and delete-group rules are
        /// created.
        /// </summary>
        public FormShowReason showReason;

        private ConfigurationType ct;
        /// <summary>
        /// The settings argument is dereferenced here, so it cannot be null. The filter is chosen
        /// before the base constructor runs.
        /// </summary>
        public HorAdditionalElementVM(AdditionalElementCreateData settings, TypesFilter typesFilter, bool extendEndsEnabled, ConfigurationType ct, TotalFrame frame = null) : base(null, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct)
        {
            
            _extendEndsEnabled = extendEndsEnabled;
            _noggingSettings = settings.NoggingSettings.Settings;
            _createData = settings;
            _frame = frame;
            this.ct = ct;
        }

        /// <summary>
        /// Static because it is called in the base-constructor argument list, where no instance
        /// members are available yet. It wraps the filter with an only-plate usage filter unless
        /// the configuration is siding, WoodLog, or the steel tool is active; in those cases the
        /// filter is returned unchanged.
        /// </summary>
        private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct)
        {
            if (!ct.IsSidingConfiguration() && ct != ConfigurationType.WoodLog && !GLOBAL_STATE.IsSteelTool())
            {
                return new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyPlate, "FilterByUsage.OnlyPlate");
            }
            return typesFilter;
        }

        /// <summary>
        /// showReason must be set before this call. It is copied into _showReason, and it decides
        /// whether the number and delete rules are added. Order matters here: the inserts further
        /// down find their position by the names of array rules, so they must run after arrayRules is
        /// added.
        /// </summary>
        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, StructuralMaterialType mt)
        {
            // The same empty prefix is handed to every rule factory call below.
            string groupNamePrefix = string.Empty;

            // A group that has no UID yet is treated as new: it starts as one element, numbered
            // first in its group, under a fresh GUID. Existing groups keep their values.
            if (_createData != null && string.IsNullOrWhiteSpace(_createData.GroupUid))
            {
                _createData.NoggingSettings.Settings.Array1.Number = 1;
                _createData.NumberInGroup = 1;
                _createData.GroupUid = Guid.NewGuid().ToString();
            }

            _showReason = showReason;

            var familyFilter = GLOBAL_STATE.GetFamilyFilter(doc, ct);
            _doc = doc;

            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();


            // The handler is attached before any rule is added, so changes made during
            // construction already reach PropertyChangedMy. With weak events, the detach lambda
            // lets the wrapper unhook itself from the collection.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(
                    EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
                        (h) => _ruleParameters.PropertyChanged -= h));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // The type test is true here because the collection was just created.
            CreateRuleParameters(_ruleParameters, doc, groupNamePrefix, beamCache, familyFilter,
                _ruleParameters is ObservableCollectionEx<RuleParameterExtended>,
                 false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));

            try
            {
                // This rule is looked up with the group name as a prefix, unlike the rules found
                // later by bare names. Any failure while filling or selecting is swallowed and
                // leaves the rule as the fill left it.
                var bt = _ruleParameters.FindParameter(_noggingSettings.GroupName + "ruleBeamType");
                if (bt != null)
                {
                    DefaultSettingsUtilities.FillBeamTypes(doc, this._typesFilter, beamCache,
                        GLOBAL_STATE.GetCurrentStructuralMaterialType(), bt, new List<string>(), ct,
                        GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct));

                    try
                    {
                        // The stored type UID is kept when it is still one of the filled choices.
                        // Otherwise the first offered key is selected.
                        if (bt.KeyValues.Any(x => x.Key == _noggingSettings.TypeUID))
                        {
                            bt.ValueString = _noggingSettings.TypeUID;
                        }
                        else
                        {
                            bt.ValueString = bt.KeyValues.FirstOrDefault().Key;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }

            // The last argument is true unless the frame host is a standard door, or whenever
            // OPEN_ALL_TREE is set.
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("rotateBySlope",
                Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"), _noggingSettings.RotateBySlope,
                GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.StandardDoor || GLOBAL_SETTINGS.OPEN_ALL_TREE));
            // useShortNoggingsRule is kept in a variable so the handler can be run once for it at the very end.
            var useShortNoggingsRule = RuleParameterExtended.CreateBooleanParameter("ruleUseShortNoggings",
                Ac.Mui.Localization.GetString("globalCaptionUseShortNoggings"),
                _noggingSettings.UseShortNoggings, false);
            _ruleParameters.Add(useShortNoggingsRule);
            _ruleParameters.Add(NoggingInfoVM.CreateUseShortNoggings(_noggingSettings.BayType));


            // The array rules are built from Array1 using the stud type and current slope flag.
            // They are added before the hides and inserts below, which find their targets by array
            // rule names.
            var arrayRules = _noggingSettings.Array1.CreateRuleParameters(StudsType, _noggingSettings.RotateBySlope, doc,
                groupNamePrefix, ct);
            _ruleParameters.Add(arrayRules);


            // Setting ruleMeasureOffsetsTo1 visible has its own try, so if that rule is absent the
            // hides still run. A throw in any hide skips the remaining hides and both handler
            // calls.
            try
            {
                try
                {
                    _ruleParameters.SetVisibilityForParameter("ruleMeasureOffsetsTo1", true);
                }
                catch
                {
                }

                _ruleParameters.SetVisibilityForParameter("ruleArrayInRows1", false);
                _ruleParameters.SetVisibilityForParameter("ruleArrayNumber1", false);
                _ruleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromBottom1", false);
                _ruleParameters.SetVisibilityForParameter("ruleBuildInPlaceFromTop1", false);
                _ruleParameters.SetVisibilityForParameter("ruleEmpty1", false);
                _ruleParameters.SetVisibilityForParameter("ruleFrameSide1", false);
                // The handler is run by hand so the offset caption matches the stored array type,
                // and the beam type logic runs once, without waiting for a user edit.
                PropertyChangedMy(_ruleParameters.FindParameter("ruleArrayType1"), null);
                PropertyChangedMy(_ruleParameters.FindParameter("ruleBeamType"), null);
            }
            catch
            {
            }


            try
            {
                if (_createData != null)
                {
                    var emptyRule = RuleParameterExtended.CreateEmptyRule();
                    var button = new RuleParameterExtendedWithCommand()
                    {
                        Name = "pickElementToOffsetFrom",
                        Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                        Command = new RelayCommandWithRS(param => CommandClicked(), param => true),
                        CommandCaption =
                            FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement")
                    };

                    var offsetRule = RuleParameterExtended.CreateLength(doc, "offsetFromSelectedElementRule",
                        Ac.Mui.Localization.GetString("globalCaptionOffsetFromSelectedElement"),
                        _createData.OffsetFromSelectedElement, groupNamePrefix);
                    offsetRule.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>
                        (Validator.ValidateDouble);

                    // The pick button and the offset length are both locked when
                    // IsPickElementForOffsetEnabled returns false.
                    button.ReadOnly = offsetRule.ReadOnly = !IsPickElementForOffsetEnabled(_createData, _frame);

                    // The index of ruleArraySpacing1 is looked up again before each insert, so
                    // each item lands just before spacing. The final order is emptyRule, offsetRule, button, emptyRule,
                    // spacing; the same empty rule instance appears twice. Any failure skips the
                    // rest of the block.
                    _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), emptyRule);
                    _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), offsetRule);
                    _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), button);
                    _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArraySpacing1"), emptyRule);
                }
            }
            catch
            {
            }


            if (_createData != null)
            {
                try
                {
                    // Inserted just before ruleArrayOffset1. If that rule is missing or the insert
                    // throws, the rule is silently left out.
                    var ruleSplitStuds = RuleParameterExtended.CreateBooleanParameter("splitCrossedStudsRule",
                        Ac.Mui.Localization.GetString("globalCaptionSplitCrossedStuds"),
                        _createData.SplitCrossedStuds, true);
                    _ruleParameters.Insert(_ruleParameters.GetIndexOfParameter("ruleArrayOffset1"), ruleSplitStuds);
                }
                catch {}
            }

            // The number rule exists only when a type is modified before placing an instance, or
            // when an instance configuration is modified.
            if (showReason == FormShowReason.ModifyTypeBeforePlacingInstanceConfiguration
                || showReason == FormShowReason.ModifyInstanceConfiguration)
            {
                try
                {
                    // Defaults to 1 when there is no create data.
                    int number = 1;

                    if(_createData != null)
                    {
                        number = _createData.Number;
                    }


                    // The tooltip encodes the allowed range as text. PropertyChangedMy rewrites it
                    // to 500 for rows and 100 otherwise when ruleArrayInRows1 changes.
                    var rule_number = new RuleParameterExtended()
                    {
                        Name = "numberRule",
                        Caption = Ac.Mui.Localization.GetString("globalCaptionNumber"),
                        ValueString = Convert.ToString(number),
                        ToolTipDescription = "maximum500;minimum1"
                    };

                    // The caption switches to a number of rows when the Rotate90 and ArrayInRows
                    // combination counts as a row situation.
                    if (AdditionalElementCreateData.IsRowSituation(_noggingSettings.Rotate90, _noggingSettings.Array1.ArrayInRows))
                    {
                        rule_number.Caption = Ac.Mui.Localization.GetString("globalCaptionNumberOfRows");
                    }
                    rule_number.SetDataType(typeof(int));
                    // Added to the array rules group, not to the top-level collection.
                    arrayRules.Add(rule_number);
                }
                catch
                {
                }
            }

            // The delete-group rule exists only when an existing instance configuration is
            // modified.
            if (_createData != null && showReason == FormShowReason.ModifyInstanceConfiguration)
            {
                // The name is spelled as it is here, and UpdateFromRuleParameters looks it up by
                // the same spelling.
                var deleteGroupRule = new RuleParameterExtended()
                {
                    Name = "deledeGroupRule",
                    Caption = Ac.Mui.Localization.GetString("buttonDelete"),
                    ValueString = Convert.ToString(_createData.DeleteGroup)
                };
                deleteGroupRule.SetDataType(typeof(bool));

                _ruleParameters.Add(deleteGroupRule);
            }

            // Run once after all rules exist, so base handling of the short-noggings flag sees the
            // complete list.
            this.PropertyChangedMy(useShortNoggingsRule, null);
        }

        /// <summary>
        /// Returns false when the original vertical segment behind the start or the end stud can be
        /// resolved but no longer appears in the frame, even when deleted segments are included in
        /// the search. With no frame, or when an original cannot be resolved, the result stays
        /// true. For example, if the start original resolves but the frame search returns null, the
        /// start flag becomes false and the method returns false.
        /// </summary>
        private bool IsPickElementForOffsetEnabled(AdditionalElementCreateData additionalElementCreateData, TotalFrame frame)
        {
            bool startofStart = true;
            bool endOfEnd = true;
            try
            {
                // The null check is on the _frame field, while the lookups below use the frame
                // parameter; the caller passes _frame.
                if (_frame != null)
                {

                    VerticalFrameSegment startOriginal = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc, additionalElementCreateData.StartSegment.SegmentBeamUID);
                    VerticalFrameSegment endOriginal = VerticalFreeNoggingsFromHorSplitter.GetVerticalOriginalSegmentFromSplitedStudInstaceUid(frame, _doc, additionalElementCreateData.EndSegment.SegmentBeamUID);
                    bool includeDeleted = true;

                    // An exception in either lookup keeps whatever flags were set before it.
                    if (startOriginal != null && SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, startOriginal.UID, includeDeleted) == null)
                    {
                        startofStart = false;
                    }

                    if (endOriginal != null && SearchInFrameUtils.FindVerticalSegmentBySegmentUid(frame, _doc, endOriginal.UID, includeDeleted) == null)
                    {
                        endOfEnd = false;
                    }
                }
            }
            catch
            {

            }
            return startofStart && endOfEnd;
        }

        /// <summary>
        /// Builds a choice rule from the BraceAddPossiton enum. Keys are enum names and captions
        /// come from GetCaption; ToCenterSided and Unknown are never offered.
        /// </summary>
        public static RuleParameterExtended CreateFrameSideRule(BraceAddPossiton value, string nameSuffix = "")
        {
            var rule = new RuleParameterExtended()
            {
                Name = "ruleFrameSide" + nameSuffix,
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide"),
            };
            foreach (BraceAddPossiton item in Enum.GetValues(typeof(BraceAddPossiton)))
            {
                if (item == BraceAddPossiton.ToCenterSided || item == BraceAddPossiton.Unknown)
                {
                    continue;
                }

                rule.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), item),
                    item.GetCaption());
            }

            // The value is stored as the enum name, which is the form UpdateFromRuleParameters
            // parses with Enum.Parse.
            rule.ValueString = Enum.GetName(typeof(BraceAddPossiton), value);
            rule.SetDataType(typeof(string));
            return rule;
        }

        void CommandClicked()
        {
        }

        /// <summary>
        /// kada izlazi iz forme
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            // Writes edited values back into _createData and _noggingSettings. Each group of reads
            // has its own try, so a missing rule only loses its own value, and the settings keep
            // their earlier values.
            try
            {
                if (_createData != null)
                {
                    _createData.SplitCrossedStuds = RuleParameters.UpdateBoolean("splitCrossedStudsRule", _createData.SplitCrossedStuds);
                    _createData.OffsetFromSelectedElement = RuleParameters.UpdateDoubleLength("offsetFromSelectedElementRule", doc, _createData.OffsetFromSelectedElement);
                    // These reads share one try, so if the number or delete rule was not created
                    // and the read throws, the reads after it are skipped and keep their previous
                    // values.
                    _createData.Number = _ruleParameters.FindParameter("numberRule").GetValueInteger(_createData.Number);
                    _createData.DeleteGroup = _ruleParameters.FindParameter("deledeGroupRule").GetValueBoolean();
                }


            }
            catch
            {
            }

            // Parses the stored enum name back into BraceAddPossiton. A missing rule or an unknown
            // name leaves AddToSide unchanged.
            try
            {
                _noggingSettings.AddToSide =
                    (BraceAddPossiton)Enum.Parse(typeof(BraceAddPossiton),
                        _ruleParameters.FindParameter("ruleFrameSide").GetValueString());
            }
            catch
            {
            }

            try
            {
                _noggingSettings.UseShortNoggings = _ruleParameters.FindParameter("ruleUseShortNoggings").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _noggingSettings.BayType =
                    _ruleParameters.UpdateEnum<NoggingBayType>("BayType", _noggingSettings.BayType);
            }
            catch
            {
            }

            try
            {
                // Array1 reads its own rules from the whole collection.
                _noggingSettings.Array1.UpdateFromRuleParameters(RuleParameters, doc);
            }
            catch
            {
            }

            try
            {
                // InsertNoggings is set to true on every save, whatever the rules contain.
                _noggingSettings.InsertNoggings = true;
            }
            catch
            {
            }

            try
            {
                _noggingSettings.RotateBySlope = _ruleParameters.FindParameter("rotateBySlope").GetValueBoolean();
            }
            catch
            {
            }

            try
            {
                _noggingSettings.UseAlternatingOffset = _ruleParameters.FindParameter("ruleUseAlternating").GetValueBoolean();
            }
            catch
            {
            }

            // This read is not inside a try, so an exception here reaches the caller and stops the
            // NoggingInfoVM updates below.
            _noggingSettings.AlternatingOffset =
                _ruleParameters.UpdateDoubleLength("AlternatingOffset", _doc, _noggingSettings.AlternatingOffset);

            // The remaining updates are delegated to NoggingInfoVM, which writes its own rules
            // into the same NoggingInfo.
            NoggingInfoVM.UpdateRuleCrossDiagonalCripple(_noggingSettings, this.RuleParameters);

            NoggingInfoVM.UpdateRuleCrossVerticalCripple(_noggingSettings, this.RuleParameters);
            NoggingInfoVM.UpdateRuleCrossTopBottomSlopedStud(_noggingSettings, this.RuleParameters);
            NoggingInfoVM.UpdateRuleFrameHostStructuralFilterRule(this.RuleParameters, _noggingSettings);
            NoggingInfoVM.UpdateDiagonalNoggingPlacementTypRule(this.RuleParameters, _noggingSettings);
        }

        /// <summary>
        /// Does nothing unless the sender is a RuleParameterExtended. The event args are only
        /// passed on, never read, which is why CreateRuleParameters can pass null. The outer catch
        /// swallows any failure, including one thrown by the forwarded handler.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {

                if (sender is RuleParameterExtended rp)
                {
                    // Base handling runs first, before the rule-specific handling below.
                    base.PropertyChanged(rp, _doc, RuleParameters);

                    // The array type changes the offset caption. FromTop and FromBottom name the
                    // matching face or a selected element as the reference; any other type gets
                    // the plain offset caption.
                    if (rp.Name == "ruleArrayType1")
                    {
                        try
                        {
                            var arrayType =
                                (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom),
                                    _ruleParameters.FindParameter("ruleArrayType1").GetValueString());
                            if (arrayType == ArrayFromTopBottom.FromTop)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));

                            }
                            else if (arrayType == ArrayFromTopBottom.FromBottom)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
                            }
                            else
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", Ac.Mui.Localization.GetString("globalCaptionOffset"));
                            }
                        }
                        catch
                        {
                        }
                    }
                    else if (rp.Name == "rotateBySlope")
                    {

                        // When slope rotation changes, the horizontal offset-calculation option is
                        // removed or restored according to the new flag. The offset caption is
                        // then recomputed from the current array type, just as for an array type
                        // change.
                        NoggingInfoVM.RemoveAddHorizontallyOptionToOffsetCalculationType(RuleParameters, rp.GetValueBoolean());

                        try
                        {
                            var arrayType =
                                (ArrayFromTopBottom)Enum.Parse(typeof(ArrayFromTopBottom),
                                    _ruleParameters.FindParameter("ruleArrayType1").GetValueString());
                            if (arrayType == ArrayFromTopBottom.FromTop)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromTopFaceOrSelectedElement"));

                            }
                            else if (arrayType == ArrayFromTopBottom.FromBottom)
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", FramingLocalizationUtils.GetString("globalCaptionOffsetFromBottomFaceOrSelectedElement"));
                            }
                            else
                            {
                                RuleParameters.SetCaptionForParameter("ruleArrayOffset1", Ac.Mui.Localization.GetString("globalCaptionOffset"));
                            }
                        }
                        catch
                        {
                        }
                        
                    }
                    // This is a separate if, not part of the chain above. It only acts when the
                    // number rule exists, which depends on showReason in CreateRuleParameters.
                    if (rp.Name == "ruleArrayInRows1")
                    {
                        var rule = RuleParameters.FindParameter("numberRule");
                        if (rule != null)
                        {
                            var arrayInRowsRule = RuleParameters.FindParameter("ruleArrayInRows1");

                            if (rp.Name == "ruleArrayInRows1")
                            {
                                // rp is swapped for the Rotate90 rule, so the row test below
                                // combines Rotate90 with the array-in-rows value. The original
                                // sender is still what gets forwarded at the end.
                                rp = RuleParameters.FindParameter("ruleRotate90");
                            }
                            else
                            {
                                arrayInRowsRule.ReadOnly = !AdditionalElementCreateData.IsRowSituation(rp.GetValueBoolean(), true);
                            }

                            // In a row situation the number counts rows, capped at 500, and
                            // spacing is locked. Otherwise the number counts elements, capped at
                            // 100, and spacing can be edited again.
                            if (AdditionalElementCreateData.IsRowSituation(rp.GetValueBoolean(), arrayInRowsRule.GetValueBoolean()))
                            {
                                rule.Caption = Ac.Mui.Localization.GetString("globalCaptionNumberOfRows");
                                rule.ToolTipDescription = "maximum500;minimum1";
                                try
                                {
                                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", true);
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                            else
                            {
                                rule.Caption = Ac.Mui.Localization.GetString("globalCaptionNumber");
                                rule.ToolTipDescription = "maximum100;minimum1";

                                try
                                {
                                    RuleParameters.SetReadOnlyForParameter("ruleArraySpacing1", false);
                                }
                                catch
                                {
                                    // ignored
                                }
                            }
                        }
                    }
                    else if (rp.Name == "BayType")
                    {
                        // A short bay forces split crossed studs off and locks the rule. Any other
                        // bay type only unlocks it and leaves its value unchanged.
                        try
                        {
                            var ruleSplitCrossedStuds = RuleParameters.FindParameter("splitCrossedStudsRule");

                            if (ruleSplitCrossedStuds != null)
                            {
                                if ((NoggingBayType)Enum.Parse(typeof(NoggingBayType), rp.GetValueString()) == NoggingBayType.Short)
                                {
                                    ruleSplitCrossedStuds.ValueString = false.ToString();
                                    ruleSplitCrossedStuds.ReadOnly = true;
                                }
                                else if (ruleSplitCrossedStuds.ReadOnly)
                                {
                                    ruleSplitCrossedStuds.ReadOnly = false;
                                }
                            }
                        }
                        catch
                        {
                        }
                    }

                    // Forwarded with the original sender and args for every rule change that
                    // reaches this point.
                    if (this.PropertyChangedHandler != null)
                    { 
                        PropertyChangedHandler(sender, e);
                    }
                   
                }
            }
            catch
            {} 
            
        }

        /// <summary>
        /// Reads and writes the group name on the nogging settings, which is also the prefix used
        /// to find the beam type rule.
        /// </summary>
        public string GroupName
        {
            set { _noggingSettings.GroupName = value; }
            get { return _noggingSettings.GroupName; }
        }

        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        private FormShowReason _showReason;

        /// <summary>
        /// Hides the base Validate with new, so this version runs only when called through this
        /// type. Only deltaY_Rule is checked; every other rule, and any exception, returns null,
        /// which means no error.
        /// </summary>
        public new string Validate(RuleParameterExtended rp)
        {
            string ret = null;

            try
            {
                // Used as the fallback value when the length cannot be read, so a result equal to
                // it marks a non-numeric entry.
                const double errorValue = -9912399.0;

                if (rp.Name == "deltaY_Rule")
                {
                    var value = rp.GetLenghtValueDoubleFromDoubleOfFractional(_doc, errorValue);
                    if (DoubleUtilities.IsDoublesEqual(value, errorValue))
                    {
                        ret = Ac.Mui.Localization.GetString("messageEnterNumericValue");
                    }

                    if (value < 0)
                    {
                        ret = Ac.Mui.Localization.GetString("messageEnterPossitiveNumericValue");
                    }
                }

            }
            catch
            {
            }

            return ret;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        private bool _extendEndsEnabled;

        /// <summary>
        /// Returns the fixed text "Nogging", and the setter discards whatever is assigned.
        /// </summary>
        [XmlIgnore]
        public string TAG
        {
            get { return "Nogging"; }
            set {  }
        }

        public string DisplayName { get; set; }

        /// <summary>
        /// The default is HorAdditionalElementStud. A change only has an effect if it is made
        /// before CreateRuleParameters builds the array rules.
        /// </summary>
        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }
    }
}
