/*
 * Holds a list of V join view models and applies one operation to each of them in list order. The
 * operations are rebuilding rule parameters, re-triggering beam types, reading values back, or
 * running a caller's action on each parameter collection. Each method wraps its whole loop in one
 * try, so the first exception stops the remaining view models and is swallowed.
 */
using System;
using System.Collections.Generic;

using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Forms;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;


namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins
{
    public class VJoinsVmManagerSimple
    {
        /// <summary>
        /// Callers can also add to or change this public field directly, besides using Add.
        /// </summary>
        public List<VJoinInfoVm> ViewModels=new List<VJoinInfoVm>(); 
        public VJoinsVmManagerSimple()
        {
        
        }

        public void Add(VJoinInfoVm vJoinInfo)
        {
            ViewModels.Add(vJoinInfo);
        }

        public void ReCreateRuleParameters(DefaultFrameInfo defaultsFrameInfo, Document doc,
            Classes.DataClasses.DefaultConfig.Util.BeamTypesCahce beamCache, Config.ConfigurationType ct)
        {
            try
            {
                // This uses the four-argument overload, so isInstanceConfiguration stays false.
                ViewModels.ForEach(x => x.CreateRuleParameters(defaultsFrameInfo, doc, beamCache,ct));
            }
            catch
            {
            }
        }

        internal void RetrigerBeamType()
        {
            try
            {
                
                foreach (var vm in ViewModels)
                {
                    // Each view model's group name is passed with its parameters.
                    DefaultFrameInfoWPF.ReTriggerFrameJoinBeamTypes(vm.RuleParameters, vm.GroupName);
                }
            }
            catch
            {
            }
        }

        internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
        {
            try
            {
                // Exceptions thrown by VJoinInfoVm's end-segment overload are caught here. The
                // segment keeps whatever was already written before the failure.
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(endSegment));
            }
            catch
            {
            }
           
        }

        internal void UpdateFromRuleParameters(DefaultWallFrameInfo defaultWallFrameInfo)
        {
            try
            {
                ViewModels.ForEach(x => x.UpdateFromRuleParameters(defaultWallFrameInfo));
            }
            catch
            {
            }
        }

        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {


                ViewModels.ForEach(x =>
                    {
                        actionToExecute(x.RuleParameters);

                    }
                    );
            }
            catch
            {
            }
        }
    }
}
