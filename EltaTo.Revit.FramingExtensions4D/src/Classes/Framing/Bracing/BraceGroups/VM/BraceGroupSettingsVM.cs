/*
 * Builds the editable parameter tree for one brace group's settings, keeps the parameters that
 * depend on each other in step, and writes edited values back. CreateRuleParameters fills three
 * group nodes (diagonal bracing, horizontal bracing, other settings) with RuleParameterExtended
 * items. It also keeps a flat _allParameters list of the group nodes and all their children, which
 * every later lookup, flag change and read-back uses. Edits arrive in PropertyChangedMy: the base
 * class reacts first, then dependent parameters are locked, unlocked, shown or hidden by name, and
 * the event goes on to PropertyChangedHandler. UpdateFromRuleParameters copies values from
 * _allParameters into the wrapped BraceGroupSettings and the horizontal member type, so
 * CreateRuleParameters must run first.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.BraceGroups.VM
{
    /// <summary>
    /// View model over BraceGroupSettings. The diagonal member type goes through the inherited
    /// CommonTypeInfoBaseVM members, and the horizontal member type gets its own
    /// CommonTypeInfoBaseVM in _horizontalTypeVm.
    /// </summary>
    public class BraceGroupSettingsVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    { 
        /// <summary>
        /// Built in CreateRuleParameters from _base.HorizontalType, and null until then. Its
        /// parameters carry the "HorizontalTypeVm" name prefix.
        /// </summary>
        private CommonTypeInfoBaseVM? _horizontalTypeVm;
        /// <summary>
        /// Settings received by the constructor. UpdateFromRuleParameters writes the edited values
        /// back into them, and GroupName reads from them.
        /// </summary>
        private BraceGroupSettings _base;
        /// <summary>
        /// Document stored by CreateRuleParameters and passed to the base change handling in
        /// PropertyChangedMy.
        /// </summary>
        private Document? _doc;
        /// <summary>
        /// Outside listener that PropertyChangedMy calls after handling each RuleParameterExtended
        /// change. It is kept out of XML serialization.
        /// </summary>
        [XmlIgnore]
        public System.ComponentModel.PropertyChangedEventHandler? PropertyChangedHandler;

        /// <summary>
        /// Top-level list that holds only the three group nodes. It is exposed as RuleParameters.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended>? _ruleParameters;
        /// <summary>
        /// Flat list of the group nodes plus every child parameter. Name lookups, the change
        /// handler and the read-back all go through it.
        /// </summary>
        private ObservableCollectionEx<RuleParameterExtended>? _allParameters;
        /// <summary>
        /// Passed on when building the family filters and the extend-ends parameters of both member
        /// types.
        /// </summary>
        private bool _extendEndsEnabled;
        private StudType _studsType = StudType.BracingGroupStud;
        private FormShowReason _showReason = FormShowReason.ModifyInstanceConfiguration;
        /// <summary>
        /// Only stores state. No parameters exist until CreateRuleParameters runs.
        /// </summary>
        public BraceGroupSettingsVM(BraceGroupSettings settings, FormShowReason showReason, TypesFilter typesFilter, Config.ConfigurationType ct, bool extendEndsEnabled) : base(settings, typesFilter, ct)
        {
            _extendEndsEnabled = extendEndsEnabled;
            _base = settings;
            _showReason = showReason;
        }
        public string DisplayName { get; set; }

        /// <summary>
        /// The setter discards its value, so the name always comes from _base. The name is also the
        /// prefix and group used to find the diagonal type's parameters in AddDiagonalsChanged and
        /// in the beam-type lookup at the end of CreateRuleParameters.
        /// </summary>
        public string GroupName { get => _base.GroupName; set { } }

        private bool _isVisible = true;
        [XmlIgnore]
        public bool IsVisible { get => _isVisible; set => _isVisible = value; }
        [XmlIgnore]
        public StudType StudsType { get => _studsType; set => _studsType = value; }
        /// <summary>
        /// Fixed label. The setter ignores any assignment.
        /// </summary>
        [XmlIgnore]
        public string TAG { get => "Brace Group"; set { } }
        public event PropertyChangedEventHandler? PropertyChanged;

        public ObservableCollectionEx<RuleParameterExtended>? RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        /// <summary>
        /// Builds the whole tree from the current _base values. Both lists are replaced on each
        /// call, so a second call starts over. It must run before UpdateFromRuleParameters, and
        /// before PropertyChangedMy can find any parameter by name.
        /// </summary>
        public void CreateRuleParameters(Document doc, string lengthFormat, BeamTypesCahce beamCache, Config.ConfigurationType ct)
        {
            this._doc = doc;
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            _allParameters = new ObservableCollectionEx<RuleParameterExtended>();

            var diagonalBracingsParameters = new ObservableCollectionEx<RuleParameterExtended>();
            var horizontalBracingsParameters = new ObservableCollectionEx<RuleParameterExtended>();
            var otherParameters = new ObservableCollectionEx<RuleParameterExtended>();

            // Group node whose ValueObject is the child collection. The three nodes are the only
            // entries in _ruleParameters, in the order they are added below.
            var ruleDiagonalBracingGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "diagonalBracingGroup",
                Caption = FramingLocalizationUtils.GetString("globalCaptionDiagonalBracing", ""),
                ValueObject = diagonalBracingsParameters
            };
            var ruleHorizontalBracingGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "horizontalBracingGroup",
                Caption = global::Ac.Mui.Localization.GetString("globalCaptionNogging1Floor"),
                ValueObject = horizontalBracingsParameters

            };
            var otherParametersGroup = new RuleParameterExtended()
            {
                ToolTipDescription = "Black",
                Name = "otherParametersGroup",
                Caption = global::Ac.Mui.Localization.GetString("globalCaptionSettings"),
                ValueObject = otherParameters

            };
            _ruleParameters.Add(ruleDiagonalBracingGroup);
            _ruleParameters.Add(ruleHorizontalBracingGroup);
            _ruleParameters.Add(otherParametersGroup);   
             
            // With weak events, the handler is wrapped through MakeWeakSpecial, whose second
            // argument removes the wrapper from _allParameters.PropertyChanged.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
                _allParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(this.PropertyChangedMy, h => { _allParameters.PropertyChanged -= h; }));
            else
                _allParameters.SetPropertyChangedEventHandler(PropertyChangedMy);

            diagonalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("AddDiagonalBracing", global::Ac.Mui.Localization.GetString("globalCaptionAddDiagonalBracing"), _base.AddDiagonalBracing));
            // addOffsets is true for both member types. It goes to the family filter, the
            // strict-filter lookup and the base builder alike.
            bool addOffsets = true;
            // The base builder adds the diagonal member's type parameters into the diagonal group.
            // The null argument sits where the horizontal call passes its "HorizontalTypeVm"
            // prefix.
            CreateRuleParameters(diagonalBracingsParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, addOffsets, this._extendEndsEnabled), addOffsets, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, addOffsets), null, true, false, true, true);
            diagonalBracingsParameters.Add(CreateRotate90Parameter(ct));
            diagonalBracingsParameters.Add(CreateExtendEndsParameter(GroupName, _extendEndsEnabled));

            diagonalBracingsParameters.Add(CreateRotate180Parameter());
         
            diagonalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("addLastDiagonalRule", global::Ac.Mui.Localization.GetString("globalCaptionAddLastDiagonal"), _base.AddLastDiagonal));

            horizontalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("AddBridgingNogging", global::Ac.Mui.Localization.GetString("globalCaptionBridgingNogging"), _base.AddBridgingNogging));
            var automaticallyRotateStudsP = RuleParameterExtended.CreateBooleanParameter("AutomaticallyRotateStuds", global::Ac.Mui.Localization.GetString("globalCaptionutomaticallyRotateStuds"), _base.AutomaticallyRotateStuds);
            // Shown only for the steel tool, or in every tool when OPEN_ALL_TREE is set.
            automaticallyRotateStudsP.IsVisible = GLOBAL_STATE.IsSteelTool() || GLOBAL_SETTINGS.OPEN_ALL_TREE;
            horizontalBracingsParameters.Add(automaticallyRotateStudsP);

            _horizontalTypeVm = new CommonTypeInfoBaseVM(this._base.HorizontalType, this._typesFilter, ct);
            // The "HorizontalTypeVm" prefix given here is the same string that
            // AddHorizonatalsChanged and the lookup at the end of this method search for, so the
            // three must change together.
            _horizontalTypeVm.CreateRuleParameters(horizontalBracingsParameters, doc, lengthFormat, beamCache, GLOBAL_STATE.GetFamilyFilter(doc, ct, addOffsets, this._extendEndsEnabled), addOffsets, false, GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, addOffsets),
                "HorizontalTypeVm", true ,true,true,true);
            horizontalBracingsParameters.Add(_horizontalTypeVm.CreateRotate90Parameter(ct));
            horizontalBracingsParameters.Add(_horizontalTypeVm.CreateExtendEndsParameter( _base.HorizontalType.GroupName, _extendEndsEnabled));

            horizontalBracingsParameters.Add(_horizontalTypeVm.CreateRotate180Parameter());
       
            // Hidden on Reilling hosts unless OPEN_ALL_TREE is set. The value is held as the
            // bool's string form, with the data type set to bool.
            var rotateBySlope = new RuleParameterExtended()
            {
                Name = "rotateBySlope",
                Caption = global::Ac.Mui.Localization.GetString("globalCaptionRotateBySlope"),
                ValueString = Convert.ToString(_base.RotateBySlope),
                IsVisible = GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.Reilling || GLOBAL_SETTINGS.OPEN_ALL_TREE
            };
            rotateBySlope.SetDataType(typeof(bool));
            horizontalBracingsParameters.Add(rotateBySlope);

            horizontalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("addEverySecondHorizontalRule", global::Ac.Mui.Localization.GetString("globalCaptionAddEveySecond"), _base.AddEverySecondHorizontal));
            // Starts read-only when every-second horizontals are off. PropertyChangedMy updates
            // this flag whenever addEverySecondHorizontalRule changes.
            horizontalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("EverySecondHorizontalStartsFromEvenNumber", global::Ac.Mui.Localization.GetString("globalCaptionEverySecondHorizontalStartsFromEvenNumber"), _base.EverySecondHorizontalStartsFromEvenNumber, isReadOnly: !_base.AddEverySecondHorizontal));       
            horizontalBracingsParameters.Add(RuleParameterExtended.CreateBooleanParameter("addHorizontalAsInvisibleRule", global::Ac.Mui.Localization.GetString("globalCaptionAddAsInvisible"), _base.AddHorizontalAsInvisible));


            // MeasureFromBottomPlateAxis is edited through the parameter named
            // measureFromConnectedElementsAtEndRule, and the read-back uses that same name.
            otherParameters.Add(RuleParameterExtended.CreateBooleanParameter("measureFromConnectedElementsAtEndRule", global::Ac.Mui.Localization.GetString("globalCaptionCalculationFromBottomPlateAxis"), _base.MeasureFromBottomPlateAxis));
            otherParameters.Add(RuleParameterExtended.CreateBooleanParameter("KeepSameAngle", global::Ac.Mui.Localization.GetString("globalCaptionCalculationKeepSameAngle"), _base.KeepSameAngle));
            RuleParameterExtended rp_rule_spacing_type = new RuleParameterExtended
            {
                Name = "ruleSpacingType",
                Caption = global::Ac.Mui.Localization.GetString("globalCaptionCrippleSpacingType")
            };
            // Keys are the enum member names, and ValueString holds the name of the current value,
            // so GetSpacingType maps a selection back by name.
            foreach (BraceGroupSpacingType spacingType in Enum.GetValues(typeof(BraceGroupSpacingType)))
            {
                rp_rule_spacing_type.AddKeyValue(Enum.GetName(typeof(BraceGroupSpacingType), spacingType), BraceGroupSpacingTypeUtils.GetCaption(spacingType), "");
            }
            rp_rule_spacing_type.ValueString = Enum.GetName(typeof(BraceGroupSpacingType), _base.SpacingType);
            rp_rule_spacing_type.SetDataType(typeof(string));
            otherParameters.Add(rp_rule_spacing_type);

            var ruleAngle = RuleParameterExtended.CreateDoubleAngleParameter("ruleAngle", global::Ac.Mui.Localization.GetString("globalCaptionAngle"), _base.Angle, doc);
            // Validators are wrapped in WeakFunc and receive the document and the parameter being
            // checked.
            ruleAngle.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateAngle);
            otherParameters.Add(ruleAngle);

            // Fixed-count parameter, which SpacingTypeChanged shows only for the two FixedNumber
            // spacing types.
            var ruleFixedCount = new RuleParameterExtended()
            {
                Name = "ruleFixedCount",
                Caption = global::Ac.Mui.Localization.GetString("globalCaptionFixedNumber"),
                ValueString = Convert.ToString(_base.FixedCount),
                ToolTipDescription = "maximum100;minimum1"
            };

            ruleFixedCount.SetDataType(typeof(int));
            otherParameters.Add(ruleFixedCount);

            // Spacing and offset are length parameters formatted with lengthFormat, and both must
            // pass the positive-value validator.
            RuleParameterExtended ruleBracingSpacing = RuleParameterExtended.CreateLength(doc, "ruleSpacing", global::Ac.Mui.Localization.GetString("globalCaptionSpacing"),
                _base.Spacing, lengthFormat);
            ruleBracingSpacing.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
            otherParameters.Add(ruleBracingSpacing);

            RuleParameterExtended ruleBracingOffset = RuleParameterExtended.CreateLength(doc, "ruleOffset", global::Ac.Mui.Localization.GetString("globalCaptionVerticalOffsetBrace"),
                _base.Offset, lengthFormat);
            ruleBracingOffset.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDoubleValuePossitive);
            otherParameters.Add(ruleBracingOffset);

            otherParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("OffsetForTwoDiagonalBracesJoin", FramingLocalizationUtils.GetString("globalCaptionVerticalOffsetBetweenToDiagonalBraces", ""),
               _base.OffsetForTwoDiagonalBracesJoin.Value, doc, true));

            RuleParameterExtended ruleCutStudsType = new RuleParameterExtended()
            {
                Name = "ruleCutStudsType",
                Caption = FramingLocalizationUtils.GetString("globalCaptionBracing", ""),
            };
            // Same name-keyed pattern as the spacing type, with captions taken from the
            // BracingVertical subtype.
            foreach (var cutType in Enum.GetValues(typeof(BridgingCutType)))
            {
                ruleCutStudsType.AddKeyValue(Enum.GetName(typeof(BridgingCutType), cutType), 
                    BridgingCutTypeUtils.GetCutTypeCaption((BridgingCutType)cutType, BridgingCutTypeSubTypes.BracingVertical));
            }
            ruleCutStudsType.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutStuds);
            ruleCutStudsType.SetDataType(typeof(string));
            otherParameters.Add(ruleCutStudsType);

            // Uses the same keys and captions as the cut-studs option, but its value is read back
            // into CutStudsHorizontal.
            RuleParameterExtended cutStudsTypeHorizontal = new RuleParameterExtended()
            {
                Name = "cutStudsTypeHorizontal",
                Caption = FramingLocalizationUtils.GetString("globalCaptionLocationOnNoggingStud", ""),
            };
            foreach (var cutType in Enum.GetValues(typeof(BridgingCutType)))
            {
                cutStudsTypeHorizontal.AddKeyValue(Enum.GetName(typeof(BridgingCutType), cutType),
                    BridgingCutTypeUtils.GetCutTypeCaption((BridgingCutType)cutType, BridgingCutTypeSubTypes.BracingVertical));
            }
            cutStudsTypeHorizontal.ValueString = Enum.GetName(typeof(BridgingCutType), _base.CutStudsHorizontal);
            cutStudsTypeHorizontal.SetDataType(typeof(string));
            otherParameters.Add(cutStudsTypeHorizontal);

            RuleParameterExtended ruleAddToSide = new RuleParameterExtended()
            {
                Name = "addToSideRule",
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide", ""),

            };
            // Only positions that IsValidForUserInterface accepts for VerAdditionalElementStud are
            // offered. Their captions come from the BracingGroupStud variant.
            foreach (BraceAddPossiton addPosition in Enum.GetValues(typeof(BraceAddPossiton)))
            {
                if (BraceAddPossitonUtils.IsValidForUserInterface(addPosition,  StudType.VerAdditionalElementStud))
                    ruleAddToSide.AddKeyValue(Enum.GetName(typeof(BraceAddPossiton), addPosition), BraceAddPossitonUtils.GetCaption(addPosition,  StudType.BracingGroupStud), "");
            }
            ruleAddToSide.ValueString = Enum.GetName(typeof(BraceAddPossiton), _base.AddToSide);
            ruleAddToSide.SetDataType(typeof(string));
            otherParameters.Add(ruleAddToSide);

            // The delete option exists only when modifying an instance configuration. In every
            // other case the read-back finds no parameter of that name.
            if (_showReason == FormShowReason.ModifyInstanceConfiguration)
            {
                var ruleDeleteGroup = new RuleParameterExtended()
                {
                    Name = "deledeGroupRule",
                    Caption = global::Ac.Mui.Localization.GetString("buttonDelete"),
                    ValueString = Convert.ToString(_base.DeleteGroup)
                };
                ruleDeleteGroup.SetDataType(typeof(bool));
                otherParameters.Add(ruleDeleteGroup);
            }
            AddHorizonatalsChanged(_base.AddBridgingNogging);
            AddDiagonalsChanged(_base.AddDiagonalBracing);
            SpacingTypeChanged(_base.SpacingType);

            var ruleBuildInPlace = new RuleParameterExtended()
            {
                Name = "ruleBuildInPlace",
                Caption =  global::Ac.Mui.Localization.GetString("labelBuildInPlace"),
                ValueString = Convert.ToString(_base.BuildInPlace)
            };
            ruleBuildInPlace.SetDataType(typeof(bool));
            otherParameters.Add(ruleBuildInPlace);

            // Group nodes go in first, then each group's children. The name lookups take the first
            // match, so this order decides which entry wins when two share a name.
            _allParameters.AddRange(_ruleParameters);
            _allParameters.AddRange(diagonalBracingsParameters);
            _allParameters.AddRange(horizontalBracingsParameters);
            _allParameters.AddRange(otherParameters);

            // Re-triggers, through DefaultFrameInfoWPF, the diagonal beam-type parameter, looked
            // up as GroupName plus "ruleBeamType".
            DefaultFrameInfoWPF.RetriggerRuleParameter(_ruleParameters.FindParameter(GroupName + "ruleBeamType"));

            // Replays the base change handling for the horizontal beam type under the
            // "HorizontalTypeVm" prefix.
            _horizontalTypeVm.PropertyChanged(_ruleParameters.FindParameter("HorizontalTypeVmruleBeamType"), _doc, RuleParameters, "HorizontalTypeVm");
            // Sends the spacing type through the normal handler now that _allParameters is filled.
            // This runs the base handling, sets the visibility of angle, spacing and count, and
            // notifies PropertyChangedHandler.
            PropertyChangedMy(rp_rule_spacing_type, new PropertyChangedEventArgs("ruleSpacingType"));
        }

        /// <summary>
        /// Writes values back in this order: diagonal type and its rotation flags, then the
        /// horizontal type, then the group fields of _base. Each Update call receives the current
        /// value as its second argument.
        /// </summary>
        public void UpdateFromRuleParameters(Document doc)
        {
            base.UpdateFromRuleParameters(_allParameters, doc);
            this.UpdateFromRotateRuleParameters(_allParameters);
            // A failure in the horizontal type's read-back is swallowed, so the group fields below
            // are still written.
            try
            {
                _horizontalTypeVm.UpdateFromRuleParameters(_allParameters, doc);
                _horizontalTypeVm.UpdateFromRotateRuleParameters(_allParameters);
            }
            catch { }

            // One try covers every field assignment. If one throws, the fields already assigned
            // keep their new values and the rest keep their old ones.
            try
            {
                _base.AddToSide = _allParameters.UpdateEnum("addToSideRule", _base.AddToSide);
                _base.RotateBySlope = _allParameters.UpdateBoolean("rotateBySlope", _base.RotateBySlope);
                _base.AddBridgingNogging = _allParameters.UpdateBoolean("AddBridgingNogging", _base.AddBridgingNogging);
                _base.AddDiagonalBracing = _allParameters.UpdateBoolean("AddDiagonalBracing", _base.AddDiagonalBracing);
                _base.SpacingType = GetSpacingType();
                _base.Spacing = _allParameters.UpdateDoubleLength("ruleSpacing", doc, _base.Spacing);
                _base.Angle = _allParameters.UpdateDoubleAngle("ruleAngle", doc, _base.Angle);
                _base.Offset = _allParameters.UpdateDoubleLength("ruleOffset", doc, _base.Offset);
                _base.OffsetForTwoDiagonalBracesJoin = _allParameters.UpdateDoubleLength(
                   "OffsetForTwoDiagonalBracesJoin", doc, _base.OffsetForTwoDiagonalBracesJoin.Value);
                _base.DeleteGroup = _allParameters.UpdateBoolean("deledeGroupRule", _base.DeleteGroup);
                _base.AddEverySecondHorizontal = _allParameters.UpdateBoolean("addEverySecondHorizontalRule", _base.AddEverySecondHorizontal);
                _base.EverySecondHorizontalStartsFromEvenNumber = _allParameters.UpdateBoolean("EverySecondHorizontalStartsFromEvenNumber", _base.EverySecondHorizontalStartsFromEvenNumber);
                _base.AddHorizontalAsInvisible = _allParameters.UpdateBoolean("addHorizontalAsInvisibleRule", _base.AddHorizontalAsInvisible);
                _base.MeasureFromBottomPlateAxis = _allParameters.UpdateBoolean("measureFromConnectedElementsAtEndRule", _base.MeasureFromBottomPlateAxis);
                _base.KeepSameAngle = _allParameters.UpdateBoolean("KeepSameAngle", _base.KeepSameAngle);
                _base.AddLastDiagonal = _allParameters.UpdateBoolean("addLastDiagonalRule", _base.AddLastDiagonal);
                _base.AutomaticallyRotateStuds = _allParameters.UpdateBoolean("AutomaticallyRotateStuds", _base.AutomaticallyRotateStuds);
                _base.CutStuds = _allParameters.UpdateEnum("ruleCutStudsType", _base.CutStuds);
                _base.CutStudsHorizontal = _allParameters.UpdateEnum("cutStudsTypeHorizontal", _base.CutStudsHorizontal);
                _base.FixedCount = _allParameters.UpdateInt("ruleFixedCount", _base.FixedCount);
                _base.BuildInPlace = _allParameters.UpdateBoolean("ruleBuildInPlace", _base.BuildInPlace);
            }
            catch
            {

            }
        }

        /// <summary>
        /// Reads the selected spacing type by enum name from _allParameters, passing
        /// _base.SpacingType along. Both the read-back and the change handler use it, so the
        /// handler sees the new selection before _base is written.
        /// </summary>
        private BraceGroupSpacingType GetSpacingType()
        {
            return _allParameters.UpdateEnum<BraceGroupSpacingType>("ruleSpacingType", _base.SpacingType);
        }
        /// <summary>
        /// Changes from senders other than RuleParameterExtended are ignored. Base handling runs
        /// first, then at most one dependent update chosen by parameter name, then the event is
        /// forwarded.
        /// </summary>
        public void PropertyChangedMy(object? sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended a)
            {
                base.PropertyChanged(a, this._doc, _allParameters);
                // For addEverySecondHorizontalRule, the start-from-even option turns read-only
                // when the box is cleared or is itself read-only. For example, checked and
                // editable unlocks it, while unchecked locks it.
                if (a.Name == "AddBridgingNogging")
                    AddHorizonatalsChanged(a.GetValueBoolean());
                else if(a.Name == "AddDiagonalBracing")
                    AddDiagonalsChanged(a.GetValueBoolean());
                else if (a.Name == "ruleSpacingType")
                    SpacingTypeChanged(GetSpacingType());
                else if(a.Name == "addEverySecondHorizontalRule")
                    SetReadOnlyFlag("EverySecondHorizontalStartsFromEvenNumber",!a.GetValueBoolean()||a.ReadOnly);              
               
                 // Forwarded only for RuleParameterExtended senders, after the dependent flags are
                 // set.
                 if (PropertyChangedHandler != null)
                 {
                    PropertyChangedHandler(sender, e);
                 }
            }
        }

        /// <summary>
        /// Visibility by spacing type. FixedAngle shows only the angle. FixedNumber shows count and
        /// spacing. FixedNumberCalculatedSpacing shows only the count. Any other type shows only
        /// spacing. Errors are swallowed.
        /// </summary>
        private void SpacingTypeChanged(BraceGroupSpacingType spacingType)
        {
            try
            {
                bool showAngle = spacingType == BraceGroupSpacingType.FixedAngle;
                bool showNumber = spacingType == BraceGroupSpacingType.FixedNumber || spacingType == BraceGroupSpacingType.FixedNumberCalculatedSpacing;
                bool showSpacing = showAngle == false && spacingType != BraceGroupSpacingType.FixedNumberCalculatedSpacing;

                SetVisibilityFlag("ruleAngle", showAngle);
                SetVisibilityFlag("ruleSpacing", showSpacing);
                SetVisibilityFlag("ruleFixedCount", showNumber);
            }
            catch { }
        }
        /// <summary>
        /// Locks or unlocks the horizontal member's parameters and options when bridging nogging
        /// changes. Beam type and depth are found by prefixed name, the rotate parameters by group
        /// "HorizontalTypeVm" plus plain name, and extend-ends by prefixed name with a null group.
        /// </summary>
        private void AddHorizonatalsChanged(bool addHorizontals)
        {
            try
            {
                string horizontalGroupName = "HorizontalTypeVm";
                SetReadOnlyFlag(horizontalGroupName + "ruleBeamType", !addHorizontals);
                SetReadOnlyFlag(horizontalGroupName + "ruleDepthByCore", !addHorizontals);
                SetReadOnlyFlag(horizontalGroupName, "ruleRotate90", !addHorizontals);
                SetReadOnlyFlag(horizontalGroupName, "ruleRotate180", !addHorizontals);

                SetReadOnlyFlag("addEverySecondHorizontalRule", !addHorizontals);
                SetReadOnlyFlag("EverySecondHorizontalStartsFromEvenNumber", !addHorizontals);
                SetReadOnlyFlag("addHorizontalAsInvisibleRule", !addHorizontals);

                SetReadOnlyFlag(null, horizontalGroupName + "rpExtendEnds", !addHorizontals);
            }
            catch { }
        }
        /// <summary>
        /// Diagonal counterpart of AddHorizonatalsChanged, using GroupName both as name prefix and
        /// as group.
        /// </summary>
        private void AddDiagonalsChanged(bool addDiagonals)
        {
            try
            {
                string diagonalX = GroupName;
                SetReadOnlyFlag(diagonalX + "ruleBeamType", !addDiagonals);
                SetReadOnlyFlag(diagonalX + "ruleDepthByCore", !addDiagonals);
                SetReadOnlyFlag(diagonalX, "ruleRotate90", !addDiagonals);
                SetReadOnlyFlag(diagonalX, "ruleRotate180", !addDiagonals);

                SetReadOnlyFlag("addLastDiagonalRule", !addDiagonals);
                SetReadOnlyFlag("addLastDiagonalRule", !addDiagonals);
                SetReadOnlyFlag(null, diagonalX + "rpExtendEnds", !addDiagonals);
            }
            catch { }
        }

        /// <summary>
        /// Sets ReadOnly on the first parameter in _allParameters with exactly this name. Nothing
        /// happens if the list is null or no name matches.
        /// </summary>
        private void SetReadOnlyFlag(string? name, bool readOnly)
        {
            if (_allParameters != null)
            {
                var idNumberRule = _allParameters.FirstOrDefault(x => x.Name == name);
                if (idNumberRule != null)
                    idNumberRule.ReadOnly = readOnly;
            }
        }
        /// <summary>
        /// Same lookup as SetReadOnlyFlag, but changes IsVisible instead.
        /// </summary>
        private void SetVisibilityFlag(string name, bool isVisible)
        {
            if (_allParameters != null)
            {
                var idNumberRule = _allParameters.FirstOrDefault(x => x.Name == name);
                if (idNumberRule != null)
                    idNumberRule.IsVisible = isVisible;
            }
        }

        /// <summary>
        /// Matches both Group and Name, so same-named parameters of the two member types, such as
        /// ruleRotate90, stay apart. A null group matches only parameters whose Group is null.
        /// </summary>
        private void SetReadOnlyFlag(string? group, string name, bool readOnly)
        {
            if (_allParameters != null)
            {
                var idNumberRule = _allParameters.FirstOrDefault(x => x.Name == name && x.Group == group);
                if (idNumberRule != null)
                    idNumberRule.ReadOnly = readOnly;
            }
        }
    }
}
