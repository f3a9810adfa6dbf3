/*
 * Builds and holds the view models behind the top and bottom plate settings tabs. Create makes
 * four sloped/non-sloped view model pairs (top plate, top cover, bottom plate and bottom pad) and
 * fills their rule parameters. It then wraps them into two tabs, each holding one rule parameter
 * that lists four child providers. The top-plate and bottom-plate pairs are given the same enum
 * parameter for the plate-to-plate cut type. GetTabs, Update and ExecuteOnRuleParameters read the
 * fields that Create sets, so Create has to run first; Update writes the edited values back,
 * including the cut type, into the frame configuration.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using Prism.Events;
using System;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Wpf.Extensions.ObservableCollections;
using EltaTo.Revit.FramingExtensions4D.Classes.Services.GetFrameElement;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlateVmsManager
    {
        private readonly Document _doc;
        private readonly DefaultFrameInfo _frameConfiguration;
        private NonSlopedAndSlopedPlateVm _topPlateSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _bottomPlateSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _bottomPadSlopedNonSlopedVm;
        private NonSlopedAndSlopedPlateVm _topCoverSlopedNonSlopedVm;
        private PlatesDoubleTab _bottomPlates;
        private PlatesDoubleTab _topPlates;
        private bool _extendEndsIsEnabled;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// Passed on to every pair's CreateRuleParameters call.
        /// </summary>
        private readonly bool _newFormulaEnabled;
        /// <summary>
        /// The same instance is handed to both the top-plate and the bottom-plate view models, and
        /// Update reads the chosen cut type from it.
        /// </summary>
        private RuleParameterExtended _platePlateCutTypeParameter;
        /// <summary>
        /// Supplies, for each stud type, the predicate that tells a view model whether that kind of
        /// beam exists in the frame.
        /// </summary>
        private readonly TotalFrame _frame;

        public PlateVmsManager(Document doc, DefaultFrameInfo frameConfiguration, IEventAggregator eventAggregator, bool newFormulaEnabled, TotalFrame frame)
        {
            _frame = frame;
            _newFormulaEnabled = newFormulaEnabled;
            _eventAggregator = eventAggregator;
            _frameConfiguration = frameConfiguration;
            _doc = doc;
        }
        /// <summary>
        /// If any step throws, the fields not yet assigned keep their previous values (null on the
        /// first call) and the exception is dropped.
        /// </summary>
        public void Create(BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt, TypesFilter typesFilter)
        {
            try
            {
                // Created first because it is an argument to the top-plate and bottom-plate
                // constructors below.
                _platePlateCutTypeParameter = CreatePlatePlateCutTypeRule();
                _topPlateSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.TopStud, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.TopStud), _platePlateCutTypeParameter);
                _topPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);
                
                // Top cover and bottom pad receive null in place of the shared cut-type parameter.
                _topCoverSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.TopCover, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.TopCover), null);
                _topCoverSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);
                
                _bottomPlateSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.BottomStud, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.BottomStud), _platePlateCutTypeParameter);
                _bottomPlateSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);
                
                _bottomPadSlopedNonSlopedVm = new NonSlopedAndSlopedPlateVm(StudType.BottomPad, _frameConfiguration, _doc, typesFilter, _eventAggregator, _frame.GetBeamExistInFramePredicate(StudType.BottomPad), null);
                _bottomPadSlopedNonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _newFormulaEnabled);

                // Each tab's single rule parameter lists the four child providers in a fixed
                // order: plate non-sloped, plate sloped, then cover or pad non-sloped and sloped.
                _topPlates = new PlatesDoubleTab(StudType.TopStud)
                {
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds")
                };

                _topPlates.RuleParameters.Add(new RuleParameterExtended
                {
                    ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider> { _topPlateSlopedNonSlopedVm.NonSlopedVm, _topPlateSlopedNonSlopedVm.SlopedVm , _topCoverSlopedNonSlopedVm.NonSlopedVm, _topCoverSlopedNonSlopedVm.SlopedVm},
                    ToolTipDescription = "TabsInTab"
                });

                // Built the same way as the top tab but keyed to BottomStud, with the bottom plate
                // and pad providers.
                _bottomPlates = new PlatesDoubleTab(StudType.BottomStud)
                {
                    DisplayName = FramingLocalizationUtils.GetString("globalCaptionTopRidgeStuds")
                };

                _bottomPlates.RuleParameters.Add(new RuleParameterExtended
                {
                    ValueObject = new ObservableCollectionEx<IRuleParameterExtendedProvider> { _bottomPlateSlopedNonSlopedVm.NonSlopedVm, _bottomPlateSlopedNonSlopedVm.SlopedVm, _bottomPadSlopedNonSlopedVm.NonSlopedVm, _bottomPadSlopedNonSlopedVm.SlopedVm},
                    ToolTipDescription = "TabsInTab"
                });
            }
            catch
            {
            }
        }

        /// <summary>
        /// Custom join parameters are written back for all four pairs before the cut type is
        /// parsed.
        /// </summary>
        public void Update()
        {
            try
            {
                _topPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _bottomPlateSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _bottomPadSlopedNonSlopedVm.UpdateCustomJoinParameters();
                _topCoverSlopedNonSlopedVm.UpdateCustomJoinParameters();

                // Enum.Parse matches the parameter's string against PlatePlateCutType names; a
                // string that names no member throws, and the join updates above stay in place.
                _frameConfiguration.PlatePlateCutType = (PlatePlateCutType)Enum.Parse(typeof(PlatePlateCutType), _platePlateCutTypeParameter.GetValueString());
            }
            catch
            {
            }
        }

        private RuleParameterExtended CreatePlatePlateCutTypeRule()
        {
            // The editor's initial value is the configuration's current cut type.
            return RuleParameterExtended.CreateEnumParameter<PlatePlateCutType>("PlatePlateCutType", FramingLocalizationUtils.GetString("globalCaptionPlatePlateCutType"), _frameConfiguration.PlatePlateCutType);
        }

        /// <summary>
        /// Returns a new collection on each call, top tab first, then bottom; before Create has set
        /// them, both entries are null.
        /// </summary>
        public ObservableCollectionEx<IRuleParameterExtendedProvider> GetTabs()
        {
            ObservableCollectionEx<IRuleParameterExtendedProvider> topPlates = new ObservableCollectionEx<IRuleParameterExtendedProvider>();
            topPlates.Add(_topPlates);
            topPlates.Add(_bottomPlates);
            return topPlates;
        }

        /// <summary>
        /// Calls the action eight times in a fixed order; the null-conditional chain means a
        /// missing view model hands null to the action instead of throwing, so the action has to
        /// accept null. An exception from the action stops the calls that remain.
        /// </summary>
        public void ExecuteOnRuleParameters(Action<ObservableCollectionEx<RuleParameterExtended>> actionToExecute)
        {
            try
            {
                actionToExecute(_topPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(_topPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
                actionToExecute(_topCoverSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(_topCoverSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
                actionToExecute(_bottomPlateSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(_bottomPlateSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
                actionToExecute(_bottomPadSlopedNonSlopedVm?.NonSlopedVm?.RuleParameters);
                actionToExecute(_bottomPadSlopedNonSlopedVm?.SlopedVm?.RuleParameters);
            }
            catch
            { 
            }
        }
    }
}
