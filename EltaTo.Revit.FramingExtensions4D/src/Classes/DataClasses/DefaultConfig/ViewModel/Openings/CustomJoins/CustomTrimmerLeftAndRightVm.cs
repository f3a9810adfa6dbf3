/*
 * Builds a pair of trimmer-stud editors for an opening frame, one for the left side and one for
 * the right, and writes their edits back into the opening's trimmer settings. CreateRuleParameters
 * must run first. It creates both editors, puts a shared "are symmetrical" boolean at the head of
 * the left editor's parameters, and wires that boolean's changes to Sync. While the sides are
 * symmetrical, Sync hides the right editor and gives the left one a combined caption.
 * UpdateCustomJoinParameters later pushes both editors' values back and, when symmetrical, makes
 * the right side follow the left.
 */
using System;
using System.ComponentModel;
using System.Linq;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Opening.OpeningModel.Configurations;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings.CustomJoins
{
    public class CustomTrimmerLeftAndRightVm
    {
        private readonly DefaultOpeningFrameInfoBase _openingConfig;
        /// <summary>
        /// Taken from the opening config at construction; UpdateCustomJoinParameters writes the
        /// symmetry flag and right-side type back into this object.
        /// </summary>
        private readonly CustomTrimmerType _customTrimmerType;
        private IEventAggregator _eventAggregator;

        public CustomTrimmerVmBase LeftTrimmersVm { get; set; }
        public CustomTrimmerVmBase RightTrimmersVm { get; set; }


        public CustomTrimmerLeftAndRightVm(DefaultOpeningFrameInfoBase openingConfig, IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator;
            _openingConfig = openingConfig;
            _customTrimmerType = openingConfig.CustomTrimmerType;
        }

        public void Sync(bool trimmersAreSymetrical)
        {
            SetVisibilityAndNames(trimmersAreSymetrical);
        }

        private void SetVisibilityAndNames(bool trimmersAreSymetrical)
        {
            // Null checks let Sync run before CreateRuleParameters has created the editors.
            if (RightTrimmersVm != null)
                RightTrimmersVm.IsVisible = !trimmersAreSymetrical;

            // When symmetrical, the left editor's caption covers both sides and the hidden right
            // editor keeps its old name.
            if (trimmersAreSymetrical)
            {
                if (LeftTrimmersVm != null) LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " " + FramingLocalizationUtils.GetString("globalCaptionLeftAndRight", "Left & Right");
            }
            else
            {
                if (LeftTrimmersVm != null) LeftTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " " + FramingLocalizationUtils.GetString("globalCaptionLeftSide", "Left");
                if (RightTrimmersVm != null) RightTrimmersVm.DisplayName = FramingLocalizationUtils.GetString("globalCaptionTrimmer") + " " + FramingLocalizationUtils.GetString("globalCaptionRightSide", "Right");
            }
        }

        /// <summary>
        /// Does nothing if the sender is not a RuleParameterExtended or its boolean value is null.
        /// </summary>
        private void TrimmersAreSymetricalChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            var rp = sender as RuleParameterExtended;
            var areSymmetrical = rp?.GetValueBoolean();
            if (areSymmetrical != null) Sync(areSymmetrical.Value);
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct, StructuralMaterialType mt,
            bool isInstanceConfiguration, TypesFilter typesFilter, bool extendEndsEnabled)
        {
            // The lambda is passed unevaluated, so the left king-stud count is read each time the
            // editor calls it rather than now; the right editor below gets the same with the right
            // side and false.
            LeftTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeLeft, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, true, () => _openingConfig.CustomKingType.HasCount(Frame.FrameSide.Left), _eventAggregator);
            LeftTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);

            //Create RuleParameters for right panel
            RightTrimmersVm = new CustomTrimmerVmBase(_customTrimmerType.CustomTypeRight, extendEndsEnabled, StudType.TrimmerStud, isInstanceConfiguration, typesFilter, doc, false, () => _openingConfig.CustomKingType.HasCount(Frame.FrameSide.Right), _eventAggregator);
            RightTrimmersVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, true);



            if (_openingConfig is FrameInfoOpeningConfig frameInfoOpeningConfig)
            {
                LeftTrimmersVm.SetViewTagName(frameInfoOpeningConfig.OpeningType.ToString());
                RightTrimmersVm.SetViewTagName(frameInfoOpeningConfig.OpeningType.ToString());
            }

            var rpTrimmersAreSymetrical = RuleParameterExtended.CreateBooleanParameter("rpAreSymetrical", FramingLocalizationUtils.GetString("globalCaptionTrimmersAreSymetrical"), _customTrimmerType.IsSymetrical);
            // Subscribes through EventHandlerUtils.MakeWeakSpecial, handing it a callback that
            // removes the handler from PropertyChanged.
            rpTrimmersAreSymetrical.PropertyChanged += EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(
                TrimmersAreSymetricalChanged, h => rpTrimmersAreSymetrical.PropertyChanged -= h);

            // The toggle must live in the left editor's list, because UpdateCustomJoinParameters
            // looks it up there by the name "rpAreSymetrical"; index 0 puts it first.
            LeftTrimmersVm.RuleParameters.Insert(0, rpTrimmersAreSymetrical);
            // The handler fires only on later changes, so the stored symmetry state is applied
            // once here.
            SetVisibilityAndNames(_customTrimmerType.IsSymetrical);
        }


        /// <summary>
        /// Needs CreateRuleParameters to have run, since both editors are dereferenced without
        /// checks.
        /// </summary>
        public void UpdateCustomJoinParameters(bool isPreview)
        {
            LeftTrimmersVm.UpdateCustomJoinParameters();
            RightTrimmersVm.UpdateCustomJoinParameters();

            _customTrimmerType.IsSymetrical = LeftTrimmersVm.RuleParameters.FindParameter("rpAreSymetrical").GetValueBoolean();

            if (_customTrimmerType.IsSymetrical)
            {
                // Outside preview the right side receives CloneXML of the left type; in preview
                // both sides reference the same left object.
                if (!isPreview)
                    _customTrimmerType.CustomTypeRight = _customTrimmerType.CustomTypeLeft.CloneXML();
                else
                    _customTrimmerType.CustomTypeRight = _customTrimmerType.CustomTypeLeft;
            }
            else
            {
                // In preview the right type becomes the right editor's connection, or null if that
                // connection is not a CustomTrimmerConnection; outside preview the right type is
                // left as it is.
                if (isPreview)
                    _customTrimmerType.CustomTypeRight = RightTrimmersVm.CustomConnection as CustomTrimmerConnection;
            }
        }
        /// <summary>
        /// Assigns each beam-type parameter's ValueString to itself, so whatever runs on setting
        /// that property runs again with the current value. Separate try blocks let the right side
        /// run even if the left one throws.
        /// </summary>
        public void ReTriggerBeamTypesOpening()
        {
            try
            {
                // Selects the left editor's parameters whose name starts with its group name
                // followed by "ruleBeamType".
                foreach (var beamTypeParameter in LeftTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(LeftTrimmersVm.GroupName + "ruleBeamType")))
                    beamTypeParameter.ValueString = beamTypeParameter.ValueString;
            } catch { }
            try
            {
                foreach (var beamTypeParameter in RightTrimmersVm.RuleParameters.Where(x => x.Name.StartsWith(RightTrimmersVm.GroupName + "ruleBeamType")))
                    beamTypeParameter.ValueString = beamTypeParameter.ValueString;
            } catch { }
        }
    }
}
