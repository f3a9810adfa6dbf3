/*
 * Groups the four V connection variants of one configuration: L outer (V), L inner (VI), free-end
 * outer (VFE) and free-end inner (VFI). The L variants go to managers that also handle wall types.
 * The free-end view models are built and filled here, then each is wrapped in a one-item
 * VJoinsVmManagerSimple so that update and bulk actions share one path. A separate one-item
 * manager, set through Add, serves editing of a single wall end.
 */
using System;
using System.Collections.Generic;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;

using Prism.Events;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using Autodesk.Revit.DB;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinsVmManager
    {
        private readonly VJoinsVmManagerWithWallTypes _VLOuter;
        private readonly VJoinInfoVm _VFreeOuter;
        private readonly VJoinsVmManagerWithWallTypes _VLInner;
        private readonly VJoinInfoVm _VFreeInner;
        public VJoinsVmManagerSimple InstanceModifyWallEnd { get; set; }
        
        private readonly VJoinsVmManagerSimple _VFreeOuterX;
        private readonly VJoinsVmManagerSimple _VFreeInnerX;


        /// <summary>
        /// Leaves every field null. ExecuteOnRuleParameters and
        /// UpdateFromRuleParameters(DefaultWallFrameInfo) swallow the resulting exception; GetTabs
        /// does not.
        /// </summary>
        public VJoinsVmManager()
        {

        }

        public VJoinsVmManager(DefaultFrameInfo dfi, Connections.V.VConnectionConfigurations model, TypesFilter typesFilter, bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache,Document doc)
        {
            _VLOuter = new VJoinsVmManagerWithWallTypes(dfi, model.LOuter, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.V);
            _VLInner = new VJoinsVmManagerWithWallTypes(dfi, model.LInner, typesFilter, extendEndsIsEnabled, eventAggregator, beamCache, doc, WallJoinType.VI);
            // Both free-end view models get their rule parameters at construction, using the
            // default configuration type from dfi.
            _VFreeOuter = new VJoinInfoVm(model.VConnectionConfigFreeOuter, WallJoinType.VFE, typesFilter, extendEndsIsEnabled, eventAggregator);
            _VFreeOuter.CreateRuleParameters(dfi, doc, beamCache, dfi.DefaultCommonFramingSettings.ConfigType);
            _VFreeInner = new VJoinInfoVm(model.VConnectionConfigFreeInner, WallJoinType.VFI, typesFilter, extendEndsIsEnabled, eventAggregator);
            _VFreeInner.CreateRuleParameters(dfi, doc, beamCache, dfi.DefaultCommonFramingSettings.ConfigType);

            // The same instances are wrapped here, so edits made in the tabs are what the wrappers
            // read back.
            _VFreeOuterX = new VJoinsVmManagerSimple();
            _VFreeOuterX.Add(_VFreeOuter);

            _VFreeInnerX = new VJoinsVmManagerSimple();
            _VFreeInnerX.Add(_VFreeInner);
        }

        public List<RuleParameterProviderBase> GetTabs()
        {
            // The tab order is outer L, outer free end, inner L, inner free end. The free-end view
            // models serve directly as tabs.
            return new List<RuleParameterProviderBase>
            {
                _VLOuter.GetTabs(),
                 _VFreeOuter,
                _VLInner.GetTabs(),
                 _VFreeInner
            };

        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            // All four run inside one try, so an exception in an earlier group skips the groups
            // after it.
            try
            {
                _VLOuter.ExecuteOnRuleParameters(actionToExecute);
                _VLInner.ExecuteOnRuleParameters(actionToExecute);
                _VFreeOuterX.ExecuteOnRuleParameters(actionToExecute);
                _VFreeInnerX.ExecuteOnRuleParameters(actionToExecute);
            }
            catch
            {
            }

        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo dfi)
        {
            try
            {
                _VLOuter.UpdateFromRuleParameters();
                _VLInner.UpdateFromRuleParameters();
                _VFreeOuterX.UpdateFromRuleParameters(dfi);
                _VFreeInnerX.UpdateFromRuleParameters(dfi);

            }
            catch
            {
            }

        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            // Add must be called first; otherwise InstanceModifyWallEnd is null and the exception
            // reaches the caller.
            InstanceModifyWallEnd.UpdateFromRuleParameters(endSegment);

        }

        internal void Add(VJoinInfoVm modifyEnd)
        {
            // Each call replaces any earlier instance manager, so only the most recent end view
            // model is updated.
            InstanceModifyWallEnd = new VJoinsVmManagerSimple();
            InstanceModifyWallEnd.Add(modifyEnd);
        }
    }
}
