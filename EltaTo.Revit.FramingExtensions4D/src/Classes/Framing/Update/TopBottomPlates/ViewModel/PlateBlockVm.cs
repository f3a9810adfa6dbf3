/*
 * Edits a single plate block by turning its plate settings into rule parameters, keeping them in
 * step with the block's join definition, and writing them back on save. CreateRuleParameters
 * builds the list in order: rotate-by-slope, cut type, an optional caller-supplied parameter, the
 * count of uncut plates through openings, then the custom join parameters; after that it wires the
 * change handlers. The uncut-plates count is clamped to the block's total beam count when the
 * parameters are built. Under weak events it is also clamped when the definition's items change,
 * and an item add or remove publishes a plate-type-specific event carrying the block. For bottom
 * plates and bottom pads in walls, editing that count swaps the join's preview image.
 */
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Noggings;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.EventsHandlers;
using WeakAction = EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using Prism.Events;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using Config = EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Framing.Update.TopBottomPlates.ViewModel
{
    public class PlateBlockVm : CustomJoinVmBase
    {
        private readonly PlateSettings _plateSettings;
        private readonly StudType _studType;
        private readonly bool _newFormulasEnabled;

        /// <summary>
        /// The base is built on the block inside these settings, which is the same object whose
        /// items the change handlers watch.
        /// </summary>
        public PlateBlockVm(PlateSettings plateSettings,
            bool extendEndsEnabed,
            StudType studType,
            bool isInstanceConfiguration,
            TypesFilter typesFilter, Document doc, bool newFormulasEnabled,
            IEventAggregator eventAggregator, WeakAction.WeakFunc<string, bool> elementBelongsPredicate)
            : base(plateSettings.Block, extendEndsEnabed, studType, isInstanceConfiguration, typesFilter, doc, false, eventAggregator, elementBelongsPredicate )
        {
            this._newFormulasEnabled = newFormulasEnabled;
            _studType = studType;
            _plateSettings = plateSettings;
            GroupName = "NoggingBlock";
            TAG = "Nogging";
        }

        public void CreateRuleParameters(BeamTypesCahce beamCache,
            Config.ConfigurationType ct,
            StructuralMaterialType mt, RuleParameterExtended platePlateCutTypeParameter = null)
        {
            // The list is replaced rather than appended to, so a second call discards the earlier
            // parameters. The caption reads as "rotate by slope", so the stored DoNotRotateBySlope
            // flag is inverted here and inverted back in UpdateFromRuleParameters. The fourth
            // argument is false for top covers and bottom pads, and in wall frames.
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>
            {
                RuleParameterExtended.CreateBooleanParameter(
                    "DoNotRotateBySlope",
                    Localization.GetString("globalCaptionRotateBySlope"),
                    !_plateSettings.Settings.DoNotRotateBySlope,
                    !_studType.IsTopCoverOrBottomPad() && GLOBAL_STATE.FRAME_HOST_TYPE != FrameHostType.WallFrame),
                CreateCutTypeRule()
            };

            // When the caller supplies this parameter, it goes directly after the cut type rule.
            if (platePlateCutTypeParameter != null)
            {
                RuleParameters.Add(platePlateCutTypeParameter);
            }

            // The boolean argument is true only for bottom plates and bottom pads.
            var rpUnSplitPlatesThroughOpening = RuleParameterExtended.CreateIntParameter(
                    "CountOfUncutPlatesThroughOpening",
                    Localization.GetString("globalCaptionCountOfUncutPlatesThroughOpeningRule"),
                    _plateSettings.Settings.CountOfUncutPlatesThroughOpening,
                    _studType.IsBottomPlateOrBottomPad()
                );
            RuleParameters.Add(rpUnSplitPlatesThroughOpening);
            // The custom join parameters are appended last, after the plate-specific ones.
            CreateCustomJoinRuleParameters(beamCache, ct, mt);

            // The definition's item changes are observed only when weak events are enabled.
            // Otherwise the beam-count clamp runs only when
            // SyncRowCountOfUncutPlatesThroughOpening is called, and no block events are
            // published.
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial<PropertyChangedEventHandler>(PropertyChangedMy,
                    h => { _ruleParameters.PropertyChanged -= h; }));
                _plateSettings.Block.Definition.Items.PropertyChanged += CustomConnectionItemsPropertyChanged;
                _plateSettings.Block.Definition.Items.CollectionChanged += CustomConnectionItemsCollectionChanged;
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(PropertyChangedMy);
            }

            // Clamps the initial count now that the count parameter exists in the list.
            SyncRowCountOfUncutPlatesThroughOpening();
        }

        public void SyncRowCountOfUncutPlatesThroughOpening()
        {
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(),
                _plateSettings.Block.Definition.GetTotalBeamCount());
        }

        /// <summary>
        /// Builds a string-typed choice from every BridgingCutType value. Each key is the enum
        /// name, each caption is that value's text for plates with studs, and the current setting's
        /// name selects the value. The rule is visible only for top or bottom plates, and only when
        /// new formulas or separate end cuts are allowed.
        /// </summary>
        public RuleParameterExtended CreateCutTypeRule()
        {
            var result = new RuleParameterExtended
            {
                Name = "CutType",
                Caption = FramingLocalizationUtils.GetString("globalCaptionCutType", "")
            };
            foreach (BridgingCutType value in Enum.GetValues(typeof(BridgingCutType)))
            {
                result.AddKeyValue(
                    Enum.GetName(typeof(BridgingCutType), value),
                    value.GetCutTypeCaption(BridgingCutTypeSubTypes.PlateWithStuds)
                );
            }

            result.ValueString = Enum.GetName(typeof(BridgingCutType), _plateSettings.Settings.CutType);
            result.SetDataType(typeof(string));
            result.ToolTipDescription = "Green";
            result.IsVisible = (_newFormulasEnabled || GLOBAL_SETTINGS.AllowSeparateCutsOnEnd) && _studType.IsTopOrBottomPlate();
            return result;
        }

        /// <summary>
        /// Only a change to the item count triggers a re-clamp; other property changes on the items
        /// are ignored.
        /// </summary>
        private void CustomConnectionItemsPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e?.PropertyName == "Count")
            {
                SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(),
                    _plateSettings.Block.Definition.GetTotalBeamCount());
            }
        }

        /// <summary>
        /// An item add or remove re-clamps the count, then announces the block on the event for its
        /// own plate type. Plate types other than the four listed publish nothing, and neither does
        /// a null aggregator.
        /// </summary>
        private void CustomConnectionItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            SynchronizeWithRowCount(GetCountOfUnSplitPlatesRp(),
                _plateSettings.Block.Definition.GetTotalBeamCount());
            if (_studType == StudType.TopStud)
            {
                _eventAggregator?.GetEvent<TopPlateBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }

            if (_studType == StudType.BottomStud)
            {
                _eventAggregator?.GetEvent<BottomPlateBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }

            if (_studType == StudType.TopCover)
            {
                _eventAggregator?.GetEvent<TopCoverBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }

            if (_studType == StudType.BottomPad)
            {
                _eventAggregator?.GetEvent<BottomPadBlockItemsAddedOrRemovedEvent>().Publish(_plateSettings.Block);
            }
        }

        /// <summary>
        /// Forces the T join type before the base builds the join parameters. The base always
        /// receives false for isReadOnly, whatever the caller passes.
        /// </summary>
        public override void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache,
            Config.ConfigurationType ct, StructuralMaterialType mt,
            bool isReadOnly = true)
        {
            _connectionType = FramingJoins.JoinTypes.WallJoinType.T;
            base.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
        }

        /// <summary>
        /// Reads each value back by parameter name, passing the current setting as the second
        /// argument. The custom join values are saved last.
        /// </summary>
        public void UpdateFromRuleParameters()
        {
            _plateSettings.Settings.DoNotRotateBySlope =
                !_ruleParameters.UpdateBoolean("DoNotRotateBySlope", !_plateSettings.Settings.DoNotRotateBySlope);
            _plateSettings.Settings.CountOfUncutPlatesThroughOpening = _ruleParameters.UpdateInt(
                "CountOfUncutPlatesThroughOpening",
                _plateSettings.Settings.CountOfUncutPlatesThroughOpening);
            _plateSettings.Settings.CutType = _ruleParameters.UpdateEnum("CutType", _plateSettings.Settings.CutType);
            UpdateCustomJoinParameters();
        }

        /// <summary>
        /// Acts only on the count parameter, only while it is visible and editable, and only in a
        /// wall context. Any other sender or parameter is ignored.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            if (sender is RuleParameterExtended rp && rp.Name == "CountOfUncutPlatesThroughOpening" && rp.IsVisible && !rp.ReadOnly)
            {
                if (GLOBAL_STATE.IsWall())
                {
                    string? imageFileKey = null;
                    var rpCustomJoin = RuleParameters.FindParameter("customJoinRuleParameter");
                    if (_studType == StudType.BottomStud)
                    {
                        // A sloped bottom-plate block always shows the sloped preview, whatever
                        // the count is.
                        if (_customConnection.Definition.Identity.ViewTag == "Sloped")
                        {
                            var customJoin = rpCustomJoin.ValueObject as CustomConnectionBase;
                            customJoin.PreviewImageVm = new Classes.Joins.ImagePreview.PreviewImageVm("Wood_BottomStud_Sloped_T_");
                            rpCustomJoin.ValueObject = customJoin;
                            return;
                        }
                        // Non-sloped bottom plates and bottom pads use one image key for a count
                        // of zero and another for any positive count. Other plate types change
                        // nothing.
                        string imgKey0 = "Wood_BottomStud__T_";
                        string imgKeyMore = "Wood_BottomStud__T_>";
                        SetImageWithCounter(rp, imageFileKey, rpCustomJoin, imgKey0, imgKeyMore);
                        return;
                    }

                    if (_studType == StudType.BottomPad)
                    {
                        string imgKey0 = "Wood_BottomPad__T_";
                        string imgKeyMore = "Wood_BottomPad__T_>";
                        SetImageWithCounter(rp, imageFileKey, rpCustomJoin, imgKey0, imgKeyMore);
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// The key is chosen from the count. Example: a count of 0 gives imgKey0 and a count of 2
        /// gives imgKeyMore. A negative count leaves the key null, so the current image is kept.
        /// </summary>
        private static void SetImageWithCounter(RuleParameterExtended rp, string? imageFileKey,
            RuleParameterExtended rpCustomJoin,
            string imgKey0, string imgKeyMore)
        {
            if (rp.GetValueInteger() == 0)
            {
                imageFileKey = imgKey0;
            }
            else if (rp.GetValueInteger() > 0)
            {
                imageFileKey = imgKeyMore;
            }

            if (string.IsNullOrEmpty(imageFileKey))
                return;

            // The new preview is set on the join object, and that object is then assigned back as
            // the parameter's value.
            var customJoinParam = rpCustomJoin.ValueObject as CustomConnectionBase;
            customJoinParam.PreviewImageVm = new Classes.Joins.ImagePreview.PreviewImageVm(imageFileKey);
            rpCustomJoin.ValueObject = customJoinParam;
        }

        /// <summary>
        /// Lowers the count to the block's beam total when it is higher, and records the allowed
        /// range in the tooltip. Example: a value of 3 with 2 beams becomes "2" and the tooltip
        /// reads "maximum2;minimum0"; a value of 1 with 2 beams stays 1. If the parameter is
        /// missing, as before CreateRuleParameters has run, nothing happens.
        /// </summary>
        private void SynchronizeWithRowCount(RuleParameterExtended rp, int count)
        {
            if (rp != null)
            {
                if (rp.GetValueInteger(_plateSettings.Settings.CountOfUncutPlatesThroughOpening) > count)
                {
                    rp.ValueString = count.ToString();
                }
#pragma warning disable EXTPARAMS // Extended parameters usage
                rp.ToolTipDescription = $"maximum{count};minimum0";
#pragma warning restore EXTPARAMS // Extended parameters usage
            }
        }

        /// <summary>
        /// Looks the parameter up by name in the list that CreateRuleParameters built.
        /// </summary>
        private RuleParameterExtended GetCountOfUnSplitPlatesRp()
        {
            return _ruleParameters.FindParameter("CountOfUncutPlatesThroughOpening");
        }
    }

    /// <summary>
    /// There is one event type per plate kind, so subscribers hear only from the blocks they care
    /// about. Each event carries the block whose items changed.
    /// </summary>
    public class TopPlateBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase>
    {
    }

    public class BottomPlateBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase>
    {
    }

    public class TopCoverBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase>
    {
    }

    public class BottomPadBlockItemsAddedOrRemovedEvent : PubSubEvent<CustomConnectionBase>
    {
    }
}
