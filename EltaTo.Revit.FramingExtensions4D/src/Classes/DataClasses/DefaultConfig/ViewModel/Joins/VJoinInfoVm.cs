/*
 * Builds and reads back the editable rule parameters for one V-type wall connection, such as an L
 * join or a free end, shown as a DataGrid group. The CreateRuleParameters overloads fill the
 * inherited parameter list: the join end-type choice, frame end offsets, side stud offsets and
 * wall links. For a single end segment, the segment's own end type briefly overrides the stored
 * one. The UpdateFromRuleParameters overloads read the edited values back into either the
 * connection configuration or the end segment. PropertyChangedMy keeps the side stud offset
 * visibility in step with the chosen end type.
 */
using System;
using System.Linq;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// This class servers as the container for the
    /// RuleParaeters used in the DataGrid
    /// </summary>
    public class VJoinInfoVm : RotatableConnectionBaseVM
    {
        private readonly RotatableConnectionBase _connectionConfig;
        /// <summary>
        /// The only constructor always overwrites this initializer with the join type it is given.
        /// </summary>
        private readonly WallJoinType _vJoinType = WallJoinType.V;
        /// <summary>
        /// End type of the end segment being edited, if any; takes precedence over the connection's stored type.
        /// </summary>
        private FrameEndType? _segmentEndType;

        public VJoinInfoVm(RotatableConnectionBase connectionConfig, WallJoinType vJoinType,
            TypesFilter typesFilter, bool extendEndsEnabled, IEventAggregator eventAggregator) 
            : base(typesFilter, extendEndsEnabled, eventAggregator, null)
        {
            _connectionConfig = connectionConfig;
            _vJoinType = vJoinType;

            GroupName = "V Connections";

            StudsType = Classes.Mark.StudType.VJoinStud;

            TAG = vJoinType.ToString();
        }

        public void CreateRuleParameters(ConnectionConfigAndSelectedWallTypes vConnection,
            ConnectionConfigAndSelectedHostObjectTypeVm wallTypesVm, DefaultFrameInfo dfi, Document doc2,
            BeamTypesCahce beamCache2, Config.ConfigurationType ct2)
        {
            CreateRuleParameters(dfi, doc2, beamCache2, ct2);

            if (!vConnection.IsDefault)
            {
                // This happens only for non-default connections, and it must run after the base
                // list is built. Index 0 puts the wall type mapping ahead of every other
                // parameter.
                base.RuleParameters.Insert(0, new RuleParameterExtended {Name = "TConnectionWallTypeMapping", ValueObject = wallTypesVm});
            }
        }

        public void CreateRuleParameters(DefaultFrameInfo dfi, Document doc2, BeamTypesCahce beamCache2,
            Config.ConfigurationType ct2, bool isInstanceConfiguration = false)
        {
            // The initial selection comes from the edited end segment, or else from the stored
            // end type of this connection.
            FrameEndType p = _segmentEndType ?? _connectionConfig.ConnectionJoinType;

            var material = GLOBAL_STATE.GetCurrentStructuralMaterialType();

            Init(doc2, beamCache2, ct2, _connectionConfig, material, _vJoinType,
                isInstanceConfiguration);

            var ruleParameter = new RuleParameterExtended
            {
                Name = "ruleVJoinType",
                Caption =  "    "+ WallJoinTypeUtils.GetVJoinCaption(_vJoinType)
            };

            foreach (FrameEndType wft in Enum.GetValues(typeof(FrameEndType)))
            {
                // Only end types permitted for this join type, configuration type and structural
                // material become choices. The key is the enum name, so it matches the ValueString
                // set below.
                if (FrameEndTypeUtils.IsConfigurationAllowed(wft, _vJoinType, ct, material))
                {
                    ruleParameter.AddKeyValue(Enum.GetName(typeof(FrameEndType), wft), OpeningHeaderTypeUtils.GetDescription(wft), FrameEndTypeUtils.GenereateFrameEndTag(wft, _vJoinType));
                }
            }
            // The value is set by enum name, and UpdateFromRuleParameters parses that name back
            // with Enum.Parse.
            ruleParameter.ValueString = Enum.GetName(typeof(FrameEndType), p);

            ruleParameter.SetDataType(typeof(String));
            // The end type is chosen here but the parameter is hidden in the grid.
            ruleParameter.IsVisible = false;
            _ruleParameters.Add(ruleParameter);

            CreateFrameEndOffsetRuleParameters(true);

            // Blocking and distance info is derived from the initial end type and flagged as a V
            // join. It decides which side stud offset parameters are created; PropertyChangedMy
            // updates them later.
            var joinInfo = TJoinConfigurationBase.IsBlockingAndDistance(p);
            joinInfo.IsVJoin = true;
            CreateSideStudOffsetRuleParameters(joinInfo, p);
            CreateLinkToWallRuleParameters(dfi, true);

            ruleParameter.ValueString = ruleParameter.ValueString;
        }

        /// <summary>
        /// Use this to custom create ruleparameters based on per end
        /// this overload is used when modifying existing configurations
        /// </summary>
        /// <param name="endSegment"></param>
        public void CreateRuleParameters(EndFrameSegment endSegment, Document doc2, DefaultFrameInfo dfi, BeamTypesCahce beamCache2,
            Config.ConfigurationType ct2)
        {
            // If the segment has no profile curve, the null-conditional passes a null predicate.
            SetElementBelongsPredicate(endSegment.ProfileCurve?.GetBeamExistInFramePredicate());

            // update the rule params
            _segmentEndType = endSegment.EndType;
            try
            {
                // Passing true marks this as an instance configuration rather than a default one.
                CreateRuleParameters(dfi, doc2, beamCache2, ct2, true);
            }
            finally
            {
                // Clearing in finally means later calls fall back to the stored connection type,
                // even if creation threw.
                _segmentEndType = null;
            }
        }

        /// <summary>
        /// The order is wall links, side stud offsets, end type, then frame end offsets. The outer
        /// catch swallows any failure, so later steps are skipped silently.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            try
            {
                UpdateLinkToWallRuleParameters();
                UpdateSideStudOffsetRuleParameters();
                
                try
                {
                    // If the parameter is missing, Find returns null and the call throws; an
                    // unknown name also throws. The inner catch keeps ConnectionJoinType unchanged
                    // and still lets the frame end offsets update.
                    FrameEndType fe =
                        (FrameEndType)
                            Enum.Parse(
                                typeof(FrameEndType),
                                _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").
                                    GetValueString());
                    _connectionConfig.ConnectionJoinType = fe;
                }
                catch
                {
                }

                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Follows the same sequence and error handling as the parameterless overload and writes
        /// into the same connection configuration.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo joinInfo)
        {
            try
            {
                UpdateLinkToWallRuleParameters();
                UpdateSideStudOffsetRuleParameters();
               
                try
                {
                    FrameEndType fe =
                        (FrameEndType)
                            Enum.Parse(
                                typeof (FrameEndType),
                                _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").
                                    GetValueString());
                    _connectionConfig.ConnectionJoinType = fe;
                }
                catch
                {
                }

                UpdateFrameEndOffsetRuleParameters();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Unlike the other overloads, this one has no catch, so a missing or invalid end type
        /// throws to the caller. The value is written into the segment, not the connection
        /// configuration.
        /// </summary>
        public void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            UpdateLinkToWallRuleParameters();
            UpdateSideStudOffsetRuleParameters();

            endSegment.EndType =
                (FrameEndType)
                    Enum.Parse(
                        typeof(FrameEndType),
                        _ruleParameters.ToList().Find(x => x.Name == "ruleVJoinType").
                            GetValueString());

            UpdateFrameEndOffsetRuleParameters();

        }

        /// <summary>
        /// The base handler runs first. Then, only when the end-type parameter changes, side stud
        /// offsets are shown or hidden for the new type. A parse failure is swallowed and the
        /// visibility stays as it was.
        /// </summary>
        public override void PropertyChangedMy(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            try
            {
                base.PropertyChangedMy(sender, e);

                var r = sender as RuleParameterExtended;
                if (r != null)
                {
                    try
                    {
                        if (r.Name == "ruleVJoinType")
                        {
                            FrameEndType fe =
                                (FrameEndType) Enum.Parse(typeof(FrameEndType), r.GetValueString());

                          
                            var joinInfo= TJoinConfigurationBase.IsBlockingAndDistance(fe);
                            joinInfo.IsVJoin = true;
                            SetSideStudOffsetRuleParametersVisibility(joinInfo, fe);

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
        }
    }
}
