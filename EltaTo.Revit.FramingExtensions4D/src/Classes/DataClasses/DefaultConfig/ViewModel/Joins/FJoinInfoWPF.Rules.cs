using System;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    /// <summary>
    /// The rules of the tab: the end type of the wall frame's L joins, offered under the
    /// "FreeEndType" rule with the leading "_" of each end type name written as "F".
    /// </summary>
    public partial class FJoinInfoWPF : RotatableConnectionBaseVM
    {
        private const string RuleFreeEndType = "FreeEndType";

        private readonly WallJoinType _freeJoinType;

        public FJoinInfoWPF(WallJoinType freeJoinType, TypesFilter typesFilter, bool extendEndsEnabled,
            IEventAggregator eventAggregator)
            : base(typesFilter, extendEndsEnabled, eventAggregator)
        {
            _freeJoinType = freeJoinType;
            GroupName = "L Connections";
            StudsType = StudType.WallEndLEnd;
            TAG = freeJoinType.ToString();
        }

        /// <summary>
        /// Offers the end types allowed for this free join, configuration type and structural
        /// material, the wall frame's L join end type chosen.
        /// </summary>
        public void CreateRuleParameters(DefaultFrameInfo dfi, Document doc, BeamTypesCahce beamCache, ConfigurationType configurationType)
        {
            var material = GLOBAL_STATE.GetCurrentStructuralMaterialType();
            Init(doc, beamCache, configurationType);
            RuleParameters.IsSymbolicPreviewVisible = false;

            var rule = new RuleParameterExtended
            {
                Name = RuleFreeEndType,
                Caption = "    " + _freeJoinType.GetFreeJoinCaption()
            };
            foreach (var end in FrameEndTypeUtils.GetSortedLJoinEnumValues())
            {
                if (FrameEndTypeUtils.IsConfigurationAllowed(end, _freeJoinType, ct, material))
                {
                    rule.AddKeyValue(ToFreeEndKey(end), end.GetDescription(),
                        FrameEndTypeUtils.GenereateFrameEndTag(end, _freeJoinType));
                }
            }

            rule.ValueString = ToFreeEndKey(dfi.DefaultWallFrame.LJoinType);
            rule.SetDataType(typeof(string));
            _ruleParameters.Add(rule);
        }

        /// <summary>
        /// Writes the chosen end type into the wall frame settings; a rule missing or holding no end
        /// type leaves them as they were.
        /// </summary>
        public void UpdateFromRuleParameters(DefaultWallFrameInfo dfi)
        {
            var rule = _ruleParameters.FindParameter(RuleFreeEndType);
            if (rule != null && Enum.TryParse(rule.GetValueString()?.Replace("F", "_"), out FrameEndType endType))
            {
                dfi.LJoinType = endType;
            }
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            actionToExecute(RuleParameters);
        }

        private static string ToFreeEndKey(FrameEndType endType)
        {
            return "F" + Enum.GetName(typeof(FrameEndType), endType).Substring(1);
        }
    }
}
