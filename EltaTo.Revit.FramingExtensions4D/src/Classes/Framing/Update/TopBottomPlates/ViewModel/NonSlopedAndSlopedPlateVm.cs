/*
 * Pairs two plate-block view models for a single plate type, one for ordinary plates and one for
 * sloped plates, and keeps a shared symmetry switch between them. CreateRuleParameters must run
 * first. It builds both blocks from the matching settings in the frame configuration, then inserts
 * the symmetry boolean at the top of the non-sloped block's parameter list. Toggling that boolean
 * reaches Sync through a weak property-changed subscription, which hides or shows the sloped block
 * and renames both blocks. UpdateCustomJoinParameters saves the edits: each block first writes its
 * own settings, then the flag is stored and, when it is on, the sloped settings are replaced by a
 * copy of the non-sloped ones.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Services.Miter;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers;
using WeakAction = EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;
using System.ComponentModel;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class NonSlopedAndSlopedPlateVm
    {
        /// <summary>
        /// Both blocks stay null until CreateRuleParameters runs. SetVisibilityAndNames and the
        /// update path use NonSlopedVm without a null check, so they must not be called before
        /// that.
        /// </summary>
        public PlateBlockVm NonSlopedVm { get; set; }
        public PlateBlockVm SlopedVm { get; set; }

        private readonly DefaultFrameInfo _frameConfiguration;
        private readonly Document _doc;
        /// <summary>
        /// Nothing changes this field after construction, so every block is created with the value
        /// false.
        /// </summary>
        private bool extendEndsIsEnabled = false;
        private readonly TypesFilter _typesFilter;
        private readonly StudType _plateType;
        private readonly IEventAggregator _eventAggregator;
        /// <summary>
        /// This parameter is optional. When it is given, the same instance is added to both blocks'
        /// parameter lists, so both blocks show one shared value.
        /// </summary>
        private readonly RuleParameterExtended _platePlateCutTypeParameter;
        private readonly WeakAction.WeakFunc<string, bool> _elementBelongsPredicate;

        public NonSlopedAndSlopedPlateVm(
            StudType plateType,
            DefaultFrameInfo frameConfiguration,
            Document doc,
            TypesFilter typesFilter,
            IEventAggregator eventAggregator,
            WeakAction.WeakFunc<string, bool> elementBelongsPredicate,
            RuleParameterExtended platePlateCutTypeParameter = null
        )
        {
            _elementBelongsPredicate = elementBelongsPredicate;
            _platePlateCutTypeParameter = platePlateCutTypeParameter;
            _eventAggregator = eventAggregator;
            _plateType = plateType;
            _typesFilter = typesFilter;
            _frameConfiguration = frameConfiguration;
            _doc = doc;
        }

        /// <summary>
        /// Re-applies the symmetry state. The symmetry parameter's change handler calls this with
        /// the new value.
        /// </summary>
        public void Sync(bool areSymmetrical)
        {
            SetVisibilityAndNames(areSymmetrical);
        }

        private void SetVisibilityAndNames(bool areSymmetrical)
        {
            // The sloped block is hidden while the plates are symmetrical, because saving then
            // overwrites its settings with a copy of the non-sloped ones.
            if (SlopedVm != null)
            {
                SlopedVm.IsVisible = !areSymmetrical;
            }

            // When the plates are symmetrical, the non-sloped block takes the plain plate-type
            // name and stands for both blocks. The hidden sloped block keeps whatever name it had.
            if (areSymmetrical)
            {
                NonSlopedVm.DisplayName = _plateType.GetEnumName(
                    Config.ConfigurationType.Wood,
                    Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood
                );
            }
            else
            {
                // When the plates differ, each block gets a name built with its own suffix key,
                // and both are tagged "CustomDisplayName". The symmetrical branch does not reset
                // these tags.
                NonSlopedVm.DisplayName = _plateType.GetEnumName(
                    Config.ConfigurationType.Wood,
                    Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood, "NonSlopedPlate"
                );
                SlopedVm.DisplayName = _plateType.GetEnumName(
                    Config.ConfigurationType.Wood,
                    Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood, "SlopedPlate"
                );

                NonSlopedVm.TAG = "CustomDisplayName";
                SlopedVm.TAG = "CustomDisplayName";
            }
        }

        /// <summary>
        /// Reads the new value from the parameter that raised the event. A sender of another type,
        /// or a null boolean, leaves the blocks unchanged.
        /// </summary>
        private void PlatesAreSymmetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var rp = sender as RuleParameterExtended;
            bool? areSymmetrical = rp?.GetValueBoolean();
            if (areSymmetrical != null)
            {
                Sync(areSymmetrical.Value);
            }
        }

        /// <summary>
        /// The order matters: both blocks must exist before the symmetry parameter can be inserted
        /// into NonSlopedVm's list and the names applied.
        /// </summary>
        public void CreateRuleParameters(
            BeamTypesCahce beamCache,
            Config.ConfigurationType ct, StructuralMaterialType mt, bool newFormulaEnabled)
        {
            CreateSlopedNonSlopedVms(beamCache, ct, mt, newFormulaEnabled);
            CreateSlopedNonSlopedSymmetricalParameter();
        }

        private void CreateSlopedNonSlopedSymmetricalParameter()
        {
            // The starting flag comes from the stored configuration for this plate type.
            // SetVisibilityAndNames is called directly below because the handler is attached only
            // after the value is set, so the initial value never reaches it.
            var areSymmetrical = PlatesDifferentBlocksHelper.IsPlatesSymmetrical(_frameConfiguration, _plateType);
            var rpSymmetrical = RuleParameterExtended.CreateBooleanParameter(
                "SlopedAndNonSlopedPlateAreSymmetrical",
                FramingLocalizationUtils.GetString("globalCaptionSlopedAndNonSlopedPlatesAreSymmetrical", ""),
                areSymmetrical,
                true, isReadOnly: false);

            // The handler is attached weakly. The lambda lets the helper detach it from this same
            // parameter.
            rpSymmetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PlatesAreSymmetricalChanged,
                h => rpSymmetrical.PropertyChanged -= h);

            // Index 0 puts the symmetry switch first in the non-sloped block's list.
            // UpdateSlopedNonSlopedSymmetricalParameter later reads it back from that list by
            // name.
            NonSlopedVm.RuleParameters.Insert(0, rpSymmetrical);
            SetVisibilityAndNames(areSymmetrical);
        }

        private void CreateSlopedNonSlopedVms(BeamTypesCahce beamCache,
            Config.ConfigurationType ct, StructuralMaterialType mt, bool newFormulasEnabledX)
        {
            bool? newFormulasEnabled = newFormulasEnabledX;
            // Each plate type selects its own pair of settings objects, non-sloped and sloped,
            // from the frame configuration. Any type not listed is built as a top plate.
            switch (_plateType)
            {
                case StudType.BottomStud:
                    NonSlopedVm = PlateBlockVmFactory.Create(StudType.BottomStud, _frameConfiguration.BottomPlateSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    SlopedVm = PlateBlockVmFactory.Create(StudType.BottomStud, _frameConfiguration.SlopedBottomPlateSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    break;
                case StudType.TopCover:

                    NonSlopedVm = PlateBlockVmFactory.Create(StudType.TopCover, _frameConfiguration.TopCoverSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    SlopedVm = PlateBlockVmFactory.Create(StudType.TopCover, _frameConfiguration.SlopedTopCoverSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);

                    break;
                case StudType.BottomPad:
                    NonSlopedVm = PlateBlockVmFactory.Create(StudType.BottomPad, _frameConfiguration.BottomPadSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    SlopedVm = PlateBlockVmFactory.Create(StudType.BottomPad, _frameConfiguration.SlopedBottomPadSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    break;
                case StudType.TopStud:
                default:
                    NonSlopedVm = PlateBlockVmFactory.Create(StudType.TopStud, _frameConfiguration.TopPlateSettings,
                        _doc, _typesFilter, extendEndsIsEnabled, newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    SlopedVm = PlateBlockVmFactory.Create(StudType.TopStud,
                        _frameConfiguration.SlopedTopPlateSettings, _doc, _typesFilter, extendEndsIsEnabled,
                        newFormulasEnabled.Value, _eventAggregator, _elementBelongsPredicate);
                    break;
            }

            // Both blocks receive the same optional cut type parameter instance.
            NonSlopedVm.CreateRuleParameters(beamCache, ct, mt, _platePlateCutTypeParameter);
            SlopedVm.CreateRuleParameters(beamCache, ct, mt, _platePlateCutTypeParameter);
            // PlateBlockVm.PropertyChangedMy compares the view tag with "Sloped" to choose the
            // sloped bottom-plate preview image, so this tag must be set for the sloped block.
            SlopedVm.SetViewTagName("Sloped");
            SlopedVm.SyncRowCountOfUncutPlatesThroughOpening();
        }

        /// <summary>
        /// Both blocks save into their own settings objects first, and only then may the symmetry
        /// step replace the sloped settings. As a result, with symmetry on, any edits made in the
        /// sloped block are dropped.
        /// </summary>
        public void UpdateCustomJoinParameters()
        {
            NonSlopedVm.UpdateFromRuleParameters();
            SlopedVm.UpdateFromRuleParameters();
            UpdateSlopedNonSlopedSymmetricalParameter();
        }

        private void UpdateSlopedNonSlopedSymmetricalParameter()
        {
            // Only the four listed types store a flag here. Unlike creation there is no default
            // branch, so any other type leaves the configuration's flags and sloped settings
            // untouched.
            switch (_plateType)
            {
                case StudType.BottomStud:
                    // Example: with the switch on, SlopedBottomPlateSettings becomes an XML clone
                    // of BottomPlateSettings. The clone is a separate object from the one SlopedVm
                    // was built on, so later edits to either do not reach the other.
                    _frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical =
                        NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical",
                            _frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical);
                    if (_frameConfiguration.SlopedAndNonSlopedBottomPlateAreSymmetrical)
                    {
                        _frameConfiguration.SlopedBottomPlateSettings =
                            _frameConfiguration.BottomPlateSettings.CloneXML();
                    }
                    break;
                case StudType.TopCover:
                    _frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical =
                        NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical",
                            _frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical);
                    if (_frameConfiguration.SlopedAndNonSlopedTopCoversAreSymmetrical)
                    {
                        _frameConfiguration.SlopedTopCoverSettings = _frameConfiguration.TopCoverSettings.CloneXML();
                    }
                    break;
                case StudType.BottomPad:
                    _frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical =
                        NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical",
                            _frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical);
                    if (_frameConfiguration.SlopedAndNonSlopedBottomPadsAreSymmetrical)
                    {
                        _frameConfiguration.SlopedBottomPadSettings = _frameConfiguration.BottomPadSettings.CloneXML();
                    }
                    break;
                case StudType.TopStud:
                    _frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical =
                        NonSlopedVm.RuleParameters.UpdateBoolean("SlopedAndNonSlopedPlateAreSymmetrical",
                            _frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical);
                    if (_frameConfiguration.SlopedAndNonSlopedTopPlateAreSymmetrical)
                    {
                        _frameConfiguration.SlopedTopPlateSettings = _frameConfiguration.TopPlateSettings.CloneXML();
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Always builds a block with ends extension off and as an instance configuration. The other
    /// arguments are passed straight to the constructor.
    /// </summary>
    public static class PlateBlockVmFactory
    {
        public static PlateBlockVm Create(StudType studsType, PlateSettings plateSettings, Document doc,
            TypesFilter typesFilter, bool extendEndsEnabled, bool newFormulasEnabled,
            IEventAggregator eventAggregator, WeakAction.WeakFunc<string, bool> elementBelongsPredicate)
        {
            var result = new PlateBlockVm(plateSettings, false, studsType, true, typesFilter, doc, newFormulasEnabled, eventAggregator,
                elementBelongsPredicate);
            return result;
        }
    }
}
