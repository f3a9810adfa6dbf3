/*
 * Owns the view models for the four L connection cases: outer and inner joins backed by
 * per-wall-type managers, and free outer and free inner joins. The main constructor builds all
 * four from one LConnectionConfigurations model and creates the free-join rules at once. GetTabs
 * returns them in the order outer, free outer, inner, free inner, and the bulk methods pass each
 * call to all four. A separate path for instance editing holds a single LJoinInfoVm, set through
 * Add and updated on its own.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.T;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.Common.VM;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Joins;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Prism.Events;
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.Configuration;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using Autodesk.Revit.DB.Structure;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Connections.L;

public class LJoinsVmManager
{
    #region Private readonly fields

    private readonly LJoinsVmManagerWithWallTypes _lOuter;
    private readonly LJoinsVmManagerWithWallTypes _lInner;
    private readonly FJoinInfoWPF _lFreeOuter;
    private readonly FJoinInfoWPF _lFreeInner;

    #endregion Private readonly fields

    #region Properties

    /// <summary>
    /// Add must be called before UpdateFromRuleParameters(EndFrameSegment), which uses this
    /// property directly.
    /// </summary>
    public LJoinInfoVm InstanceModifyWallEnd { get; set; }

    #endregion Properties

    #region Constructors

    /// <summary>
    /// Leaves every field null, so GetTabs and the bulk methods work only on instances made by the
    /// other constructor.
    /// </summary>
    public LJoinsVmManager()
    {
    }

    /// <summary>
    /// The outer and inner managers get the model's LOuter and LInner with the L and LI join types.
    /// The free ones use FLE and FLI, and both take their configuration type from the default
    /// common framing settings.
    /// </summary>
    public LJoinsVmManager(DefaultFrameInfo dfi, LConnectionConfigurations model, TypesFilter typesFilter,
        bool extendEndsIsEnabled, IEventAggregator eventAggregator, BeamTypesCahce beamCache, Document doc)
    {
        _lOuter = new LJoinsVmManagerWithWallTypes(dfi, model.LOuter, typesFilter, extendEndsIsEnabled,
            eventAggregator, beamCache, doc, WallJoinType.L);
        _lInner = new LJoinsVmManagerWithWallTypes(dfi, model.LInner, typesFilter, extendEndsIsEnabled,
            eventAggregator, beamCache, doc, WallJoinType.LI);

        _lFreeInner = new FJoinInfoWPF(WallJoinType.FLI, typesFilter, extendEndsIsEnabled, eventAggregator);
        _lFreeInner.CreateRuleParameters(dfi, doc, beamCache, dfi.DefaultCommonFramingSettings.ConfigType);

        _lFreeOuter = new FJoinInfoWPF(WallJoinType.FLE, typesFilter, extendEndsIsEnabled, eventAggregator);
        _lFreeOuter.CreateRuleParameters(dfi, doc, beamCache, dfi.DefaultCommonFramingSettings.ConfigType);
    }

    #endregion Constructors

    #region Methods
    public List<RuleParameterProviderBase> GetTabs()
    {
        return new List<RuleParameterProviderBase>
        {
            _lOuter.GetTabs(),
            _lFreeOuter,
            _lInner.GetTabs(),
            _lFreeInner
        };
    }

    /// <summary>
    /// Applies the action to the outer, inner, free outer and free inner rule collections in that
    /// order; an exception stops the sequence and is swallowed, so the remaining collections are
    /// left untouched.
    /// </summary>
    public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
    {
        try
        {
            _lOuter.ExecuteOnRuleParameters(actionToExecute);
            _lInner.ExecuteOnRuleParameters(actionToExecute);
            _lFreeOuter.ExecuteOnRuleParameters(actionToExecute);
            _lFreeInner.ExecuteOnRuleParameters(actionToExecute);
        }
        catch
        {
        }
    }

    #region Public methods for "Instance configuration window

    /// <summary>
    /// Same order and exception swallowing as above; only the free joins receive dfi.
    /// </summary>
    internal void UpdateFromRuleParameters(DefaultWallFrameInfo dfi)
    {
        try
        {
            _lOuter.UpdateFromRuleParameters();
            _lInner.UpdateFromRuleParameters();
            _lFreeOuter.UpdateFromRuleParameters(dfi);
            _lFreeInner.UpdateFromRuleParameters(dfi);
        }
        catch { }

    }

    /// <summary>
    /// The segment argument is not used; only the instance view model is updated.
    /// </summary>
    internal void UpdateFromRuleParameters(EndFrameSegment endSegment)
    {
        InstanceModifyWallEnd.UpdateFromRuleParameters();
    }

    /// <summary>
    /// Replaces any instance view model set earlier.
    /// </summary>
    internal void Add(LJoinInfoVm modifyEnd)
    {
        InstanceModifyWallEnd = modifyEnd;
    }

    #endregion Public methods for "Instance configuration window
    #endregion Methods
}
