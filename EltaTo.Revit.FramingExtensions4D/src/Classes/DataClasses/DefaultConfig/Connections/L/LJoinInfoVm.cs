/*
 * View model that builds the editable rule parameters for one L join configuration and reacts when
 * they change. A CreateRuleParameters overload must run first. It initializes the base with the
 * connection config and join type, then adds the frame-end type rule followed by the frame-end
 * offset, side-stud offset, blocking and link-to-wall rules. When the end-type rule changes,
 * PropertyChangedMy works out again which side-stud offset and blocking rules are visible.
 * UpdateFromRuleParameters then calls the base update helpers for the edited rules.
 */
using System;
using System.ComponentModel;
using Ac.Mui;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.CustomJoins.Migrate.FrameJoins;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;
using static EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration.TJoinConfigurationBase;

public class LJoinInfoVm : RotatableConnectionBaseVM
{
    #region Fields

    /// <summary>
    /// True only for LI joins; it switches the end-type rule caption to the inner text.
    /// </summary>
    private readonly bool _isInternalLJoin;
    private readonly RotatableConnectionBase _connectionConfig;
    private readonly WallJoinType _lJoinType;

    #endregion Fields

    #region Constructors

    /// <summary>
    /// Every instance is grouped under L Connections and uses WallEndLEnd studs; only the LI join
    /// type also gets the LInternal tag and the internal flag.
    /// </summary>
    public LJoinInfoVm(RotatableConnectionBase connectionConfig, WallJoinType lJoinType, TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
        : base(typesFilter, extendEndsEnabled, eventAggregator)
    {
        GroupName = "L Connections";
        StudsType = StudType.WallEndLEnd;
        _connectionConfig = connectionConfig;
        _lJoinType = lJoinType;

        if (lJoinType == WallJoinType.LI)
        {
            TAG = "LInternal";
            _isInternalLJoin = true;
        }
    }

    #endregion Constructors

    #region Methods

    #region Public methods

    /// <summary>
    /// The starting frame-end type comes from the default wall frame's LJoinType. It sets the
    /// end-type rule's value and is the input to IsBlockingAndDistance, whose result goes to the
    /// side-stud offset and blocking builders.
    /// </summary>
    public void CreateRuleParameters(DefaultFrameInfo defaultFrameInfo, Document doc2, BeamTypesCahce beamCache2,
        Config.ConfigurationType ct2, bool isInstanceConfiguration = false)
    {
        var mt = GLOBAL_STATE.GetCurrentStructuralMaterialType();
        var frameEndType = defaultFrameInfo.DefaultWallFrame.LJoinType;

        // Init runs before any rule is built; the end-type rule below reads ct and mt when it
        // filters the allowed end types.
        Init(doc2, beamCache2, ct2, _connectionConfig, mt, _lJoinType, isInstanceConfiguration);

        var ruleLeftWallEndType = CreateObsoleteFrameEndTypeRule(mt, frameEndType);

        CreateFrameEndOffsetRuleParameters(false);

        var tJoinInfo = IsBlockingAndDistance(frameEndType);
        CreateSideStudOffsetRuleParameters(tJoinInfo, frameEndType);
        CreateBlockRuleParameters(tJoinInfo, true);

        CreateLinkToWallRuleParameters(defaultFrameInfo, false, false);

        //Hack to call event so fields are properly evaluated
        ruleLeftWallEndType.ValueString = ruleLeftWallEndType.ValueString;
    }

    /// <summary>
    /// Instance variant: sets the element-belongs predicate from the segment's profile curve,
    /// passing null when there is no curve, then builds the rules with isInstanceConfiguration set
    /// to true.
    /// </summary>
    public void CreateRuleParameters(EndFrameSegment endSegment, Document doc2, TotalFrame frame, BeamTypesCahce beamCache2,
        Config.ConfigurationType ct2)
    {
        SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());
        CreateRuleParameters(frame.DefaultFrameInfo, doc2, beamCache2, ct2, true);
    }

    /// <summary>
    /// Builds the normal rules first. For a non-default wall-type mapping it then inserts a
    /// TConnectionWallTypeMapping rule holding wallTypesVm at index 0, so that rule appears ahead
    /// of all the others.
    /// </summary>
    public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes lConnection,
        ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm, DefaultFrameInfo dfi, Document doc2,
        BeamTypesCahce beamCache2, Config.ConfigurationType ct2)
    {
        CreateRuleParameters(dfi, doc2, beamCache2, ct2);
        if (!lConnection.IsDefault)
        {
            var rp = new RuleParameterExtended
            {
                Name = "TConnectionWallTypeMapping",
                ValueObject = wallTypesVm
            };
            RuleParameters.Insert(0, rp);
        }
    }

    /// <summary>
    /// Only senders of type RuleParameterExtended are handled, and the base handling runs for each
    /// of them. A change to the end-type rule parses the new FrameEndType and resets visibility
    /// from it. Any exception, including a value Enum.Parse cannot map, is swallowed.
    /// </summary>
    public override void PropertyChangedMy(object? sender, PropertyChangedEventArgs e)
    {
        if (sender is RuleParameterExtended rp)
        {
            try
            {
                base.PropertyChangedMy(sender, e);
                if (rp.Name == "ruleLeftWallEndType")
                {
                    //Enable/Disable side stud offset and blocking in conjunction with LeftEndWallType
                    var frameEndType = (FrameEndType) Enum.Parse(typeof(FrameEndType), rp.GetValueString());
                    var tJoinInfo = IsBlockingAndDistance(frameEndType);
                    SetSideStudOffsetRuleParametersVisibility(tJoinInfo, frameEndType);
                    SetBlockingRuleParametersVisibility(tJoinInfo);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// Calls the base update helpers for link-to-wall, side-stud offset, frame-end offset and
    /// blocking rules; the end-type rule itself is not read back here.
    /// </summary>
    public void UpdateFromRuleParameters()
    {
        UpdateLinkToWallRuleParameters();
        UpdateSideStudOffsetRuleParameters();
        UpdateFrameEndOffsetRuleParameters();
        UpdateBlockRuleParameters();
    }

    #endregion Public methods

    #region Private methods

    /// <summary>
    /// The caption is indented by four spaces and uses the inner text for LI joins. The rule is
    /// hidden while MigrateFrameEndsAndTToCustomJoins.EnableMigrate is true. Its choices are the
    /// sorted L end types that IsConfigurationAllowed accepts for this join type, configuration
    /// type and material.
    /// </summary>
    private RuleParameterExtended CreateObsoleteFrameEndTypeRule(Autodesk.Revit.DB.Structure.StructuralMaterialType mt,
        FrameEndType frameEndType)
    {
        const string ruleName = "ruleLeftWallEndType";
        var rpLeft = new RuleParameterExtended();
        rpLeft.Name = ruleName;
        rpLeft.Caption = "    " + Localization.GetString("globalCaptionLConnectionOuter");
        rpLeft.IsVisible = !MigrateFrameEndsAndTToCustomJoins.EnableMigrate;

        if (_isInternalLJoin)
        {
            rpLeft.Caption = "    " + Localization.GetString("globalCaptionLConnectionInner");
        }

        foreach (var end in FrameEndTypeUtils.GetSortedLJoinEnumValues())
        {
            if (!FrameEndTypeUtils.IsConfigurationAllowed(end, _lJoinType, ct, mt))
            {
                continue;
            }

            var endTypeStr = Enum.GetName(typeof(FrameEndType), end);
            var endTypeControlDescription = end.GetDescription();
            var endTag = FrameEndTypeUtils.GenereateFrameEndTag(end, _lJoinType);
            // Each choice is stored with the enum name as key, the enum description as display
            // text and a tag built from the end type and join type.
            rpLeft.AddKeyValue(endTypeStr, endTypeControlDescription, endTag);
        }

        rpLeft.ValueString = Enum.GetName(typeof(FrameEndType), frameEndType);
        rpLeft.SetDataType(typeof(string));
        // The rule is added to _ruleParameters and also returned, so the caller can reassign its
        // ValueString afterwards to trigger the change handling.
        _ruleParameters.Add(rpLeft);
        return rpLeft;
    }

    #endregion Private methods
    #endregion Methods
}
