/*
 * Builds and maintains the rule parameters of one T-connection tab. One creation path serves a
 * default-configuration entry and takes its join type from the default wall frame settings; the
 * other serves a join of an existing frame. Both call Init first, derive a JoinTypeInfo from the
 * T-join type to create the side-stud offset and blocking parameters, and then create the
 * link-to-wall parameters. Later edits of the join-type parameter re-evaluate which of those
 * parameters are visible.
 */
using Autodesk.Revit.DB;
using Prism.Events;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Repository.Repositories.Interfaces;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.FrameEnds.T;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Tallenex.Revit.Framing4D.UI.ViewModels;
using Ac.Mui;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T.VM;
public class TJoinInfoVm : RotatableConnectionBaseVM
{
    public TJoinInfoVm(TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator)
        : base(typesFilter, extendEndsEnabled, eventAggregator, null)
    {
        GroupName = "T Connections";
        StudsType = StudType.TJoinStud;
    }

    public void CreateRuleParameters(TConnectionConfigAndSelectedWallTypes tConnection, TConnectionConfigAndSelectedWallTypesVm wallTypesVm, DefaultFrameInfo dfi, Document doc, BeamTypesCahce beamCache, ConfigurationType ct, IGetRepositoryWithMaybe<HostObjAttributesInfoExtended> availableWallTypesRepo)
    {
        DefaultWallFrameInfo dwfi = dfi.DefaultWallFrame;
        // The last argument is false on this path and true on the per-frame path below.
        Init(doc, beamCache, ct, tConnection.TConfiguration, GLOBAL_STATE.GetCurrentStructuralMaterialType(), WallJoinType.T, false);

        // Only non-default entries get this parameter, and its value is the wall-type view model
        // object itself.
        if (!tConnection.IsDefault)
            RuleParameters.Add(new RuleParameterExtended()
                                   {
                                       Name = "TConnectionWallTypeMapping",
                                       ValueObject = wallTypesVm
                                   });

        JoinTypeInfo joinTypeInfo = TJoinConfigurationBase.IsBlockingAndDistance(dwfi.TJoinType);

        CreateSideStudOffsetRuleParameters(Localization.GetString("globalCaptionSideStudOffset"), joinTypeInfo);
        CreateBlockRuleParameters(joinTypeInfo);
        CreateLinkToWallRuleParameters(null, false, true);
    }

    /// <summary>
    /// Returns the message produced by ValidateDouble unless that call returns 0; in that case the
    /// localized request for a positive number replaces it.
    /// </summary>
    public string Validate(RuleParameterExtended rp)
    {
        string msg = null;

        if (RulePameterextendedValidator.ValidateDouble(rp, this._document, out msg) == 0)
            msg = Localization.GetString("messageEnterPossitiveNumericValue");

        return msg;
    }

    public void UpdateFromRuleParameters()
    {
        // The steps run in the order link-to-wall, side-stud offset, blocking; the overload below
        // runs the same three steps.
        UpdateLinkToWallRuleParameters();
        UpdateSideStudOffsetRuleParameters();
        UpdateBlockRuleParameters();
    }

    public void UpdateFromRuleParameters(TJoinInfo tJoinInfo, Document doc)
    {
        UpdateLinkToWallRuleParameters();
        UpdateSideStudOffsetRuleParameters();
        UpdateBlockRuleParameters();
    }

    internal void CreateRuleParameters(TJoinInfo tJoinInfo, Document doc, TotalFrame frame, BeamTypesCahce beamCache, ConfigurationType ct)
    {
        Init(doc, beamCache, ct, tJoinInfo.ConnectionConfig, GLOBAL_STATE.GetCurrentStructuralMaterialType(), WallJoinType.T, true);
        JoinTypeInfo joinTypeInfo = TJoinConfigurationBase.IsBlockingAndDistance(tJoinInfo.JoinType);

        CreateSideStudOffsetRuleParameters(Localization.GetString("globalCaptionSideStudOffset"), joinTypeInfo);
        CreateBlockRuleParameters(joinTypeInfo);
        // Unlike the default path, the link-to-wall parameters here receive the frame's
        // DefaultFrameInfo instead of null.
        CreateLinkToWallRuleParameters(frame.DefaultFrameInfo, false, true);
    }

    public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        RuleParameterExtended item = sender as RuleParameterExtended;

        if (item != null)
        {
            // Any exception, such as Enum.Parse rejecting an unknown join type name, is discarded,
            // and the remaining visibility updates are skipped without notice.
            try
            {
                // Base handling runs for every rule parameter. The visibility update below follows
                // only a change of the parameter named ruleTJoinType, whose string value must
                // parse as a TJoinType.
                base.PropertyChangedMy(sender, e);
                if (item.Name == "ruleTJoinType")
                {
                    JoinTypeInfo joinTypeInfo = TJoinConfigurationBase.IsBlockingAndDistance((TJoinType)Enum.Parse(typeof(TJoinType), item.GetValueString()));

                    SetSideStudOffsetRuleParametersVisibility(joinTypeInfo, FrameEndType._0Y0X0Z);
                    SetBlockingRuleParametersVisibility(joinTypeInfo);
                }
            }
            catch { }
        }
    }
}
