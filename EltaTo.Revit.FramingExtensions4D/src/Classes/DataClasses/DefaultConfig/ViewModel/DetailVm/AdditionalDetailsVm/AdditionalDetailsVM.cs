/*
 * Exposes the settings of a DetailOnVerticalConfig as an editable collection of
 * RuleParameterExtended entries and writes edits back into that config. CreateRuleParameters must
 * run first: it stores the document, builds the collection and wires its change handler. It then
 * adds one combined stud/plate type selector, lets a CommonTypeInfoBaseVM append its own entries
 * into the same collection, and adds spacing, count, origin, offset, side, rotation and flag
 * entries. UpdateFromRuleParameters reads those entries by key back into the config and copies
 * selection flags back by matching StudType. Collection changes reach PropertyChangedMy, which
 * forwards them to the type view model and to PropertyChangedHandler.
 */
using EltaTo.CollectionExtensions;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.Details.AdditionalDetails;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.FaceBasedObjects;
using EltaTo.Revit.FramingExtensions4D.Classes.Library;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using EltaTo.Wpf.Extensions.EventsHandlers;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Ac.Mui;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.ComponentModel;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.DetailVm.AdditionalDetailsVm
{
    public class AdditionalDetailsVM : IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        /// <summary>
        /// Source of every initial value and target of every update; set once in the constructor
        /// and mutated in place by UpdateFromRuleParameters and CreateRuleParameters.
        /// </summary>
        private readonly DetailOnVerticalConfig _base;

        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        /// <summary>
        /// Assigned only in CreateRuleParameters; PropertyChangedMy passes it on, so before that
        /// call it is still null.
        /// </summary>
        private Document _doc;

        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;

        /// <summary>
        /// Null until CreateRuleParameters runs; UpdateFromRuleParameters calls it without a null
        /// check, so it expects creation to have happened first.
        /// </summary>
        private CommonTypeInfoBaseVM _typeVm;

        /// <summary>
        /// These two selection models are the same instances placed in the combined selector entry,
        /// so UI edits land here and are read back in UpdateFromRuleParameters.
        /// </summary>
        private MultiSelectItemsWithColumnCaptions<StudType> studsMultiSelectItems;

        private MultiSelectItemsWithColumnCaptions<StudType> platesMultiSelectItems;

        [XmlIgnore]
        public string TAG { get => "VerHoleElement"; set { } }

        public string DisplayName { get; set; }

        /// <summary>
        /// Passed both when the type view model creates its entries and when it reads them back, so
        /// both calls address the same group.
        /// </summary>
        public string GroupName { get => "AdditionalDetailsVM"; set { } }

        public ObservableCollectionEx<RuleParameterExtended> RuleParameters { get => _ruleParameters; set => _ruleParameters = value; }

        [XmlIgnore]
        public StudType StudsType { get; set; } = StudType.VerHoleElement;

        [XmlIgnore]
        public bool IsVisible { get; set; } = true;

        /// <summary>
        /// Only stores the name and config; no rule parameters exist until CreateRuleParameters is
        /// called.
        /// </summary>
        public AdditionalDetailsVM(DetailOnVerticalConfig vertHolesInfo, string dispalyName)
        {
            DisplayName = dispalyName;
            _base = vertHolesInfo;
            StudsType = StudType.DetailsOnStud;
        }

        public void CreateRuleParameters(Document doc, string lengthFormat,
            BeamTypesCahce globalHoles, ConfigurationType ct)
        {
            _doc = doc;
            // Each call replaces the collection, so entries built by an earlier call are dropped
            // rather than duplicated.
            _ruleParameters = new ObservableCollectionEx<RuleParameterExtended>();
            if (GLOBAL_SETTINGS.USE_WEAK_EVENTS)
            {
                // With weak events on, the handler is wrapped, and the callback given detaches the
                // wrapped handler from the collection's PropertyChanged.
                _ruleParameters.SetPropertyChangedEventHandler(EventHandlerUtils.MakeWeakSpecial(new PropertyChangedEventHandler(PropertyChangedMy),
                h => {
                    _ruleParameters.PropertyChanged -= h;
                }));
            }
            else
            {
                _ruleParameters.SetPropertyChangedEventHandler(new PropertyChangedEventHandler(PropertyChangedMy));
            }
            var spInfo = new RuleParameterExtended();
            spInfo.ToolTipDescription = "MultiSelectItemsTemplate";
            studsMultiSelectItems = new MultiSelectItemsWithColumnCaptions<StudType>
            {
                Items = new List<MultiSelectItemModel<StudType>>(),
                DisplayColumnCaption = FramingLocalizationUtils.GetString("labelElement"),
                SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionInsertDetails")
            };

            spInfo.ValueObject = studsMultiSelectItems;
            // One item per configured stud type, keeping its current IsSelected flag and StudType
            // value; a type already selected in the config starts checked. Display names are
            // always resolved as wood.
            studsMultiSelectItems.Items = _base.StudTypes.SelectedStudTypes.Select(st => new MultiSelectItemModel<StudType>(
                st.IsSelected,
                StudTypeUtilities.GetEnumName(st.Item, ConfigurationType.Wood, Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood),
                st.Item)).ToList();

            var plInfo = new RuleParameterExtended();
            plInfo.ToolTipDescription = "MultiSelectItemsTemplate";
            platesMultiSelectItems = new MultiSelectItemsWithColumnCaptions<StudType>
            {
                Items = new List<MultiSelectItemModel<StudType>>(),
                DisplayColumnCaption = FramingLocalizationUtils.GetString("labelElement"),
                SelectColumnCaption = FramingLocalizationUtils.GetString("globalCaptionInsertDetails")
            };

            plInfo.ValueObject = platesMultiSelectItems;
            platesMultiSelectItems.Items = _base.PlateTypes.SelectedStudTypes.Select(st => new MultiSelectItemModel<StudType>(
                st.IsSelected,
                StudTypeUtilities.GetEnumName(st.Item, ConfigurationType.Wood, Autodesk.Revit.DB.Structure.StructuralMaterialType.Wood),
                st.Item)).ToList();

            // A single entry carries both lists, so the stud and plate selectors appear as one
            // parameter in the collection.
            var mSelectorItemsInfo = new RuleParameterExtended();
            mSelectorItemsInfo.ToolTipDescription = "MultiSelectItemsTemplate";
            mSelectorItemsInfo.ValueObject = new List<MultiSelectItemsWithColumnCaptions<StudType>>
            { studsMultiSelectItems, platesMultiSelectItems };
            _ruleParameters.Add(mSelectorItemsInfo);

            // The type view model wraps TypeInfo, so an empty one is created first when the config
            // has none.
            if (_base.TypeInfo == null)
            {
                _base.TypeInfo = new CommonTypeInfoBase();
            }
            _typeVm = new CommonTypeInfoBaseVM(_base.TypeInfo, null, ct);
            // The type view model appends its entries directly after the selector entry, tagged
            // with GroupName.
            _typeVm.CreateRuleParameters(_ruleParameters, doc, lengthFormat, globalHoles,
                new List<string>(), false, false, true, GroupName);
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("DistanceSpacing",
                            Localization.GetString("globalCaptionDistanceSpacing"),
                            _base.DistanceSpacing, _doc, true));
            _ruleParameters.Add(RuleParameterExtended.CreateIntParameter("TotalAmount",
                            Localization.GetString("globalCaptionTotalAmount"),
                            _base.TotalAmount, true));

            // UpdateFromRuleParameters reads this entry back under the key rpOriginPoint, and the
            // side entries under rpStudSide and rpPlateSide, so the keys produced by these helpers
            // must match.
            _ruleParameters.Add(DetailOnVerticalConfigVm.CreateOriginRuleParameter(_base.DefaultOriginPointType, true));
            _ruleParameters.Add(RuleParameterExtended.CreateDoubleLengthParameter("BottomStartOffset",
                            Localization.GetString("globalCaptionOffset"),
                            _base.BottomStartOffset, doc, true));

            _ruleParameters.Add(DetailOnVerticalConfigVm.CreateStudSideRuleParameter(_base.DefaultStudSide));
            _ruleParameters.Add(DetailOnVerticalConfigVm.CreatePlateSideRuleParameter(_base.DefaultPlateSide));

            _ruleParameters.Add(RuleParameterExtended.CreateDoubleAngleParameter("RotateAngle",
                            Localization.GetString("globalCaptionRotate"),
                            _base.RotateAngle, doc));
            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter("FlipWorkPlane",
                            Localization.GetString("globalCaptionFlipWorkPlane"),
                            _base.FlipWorkPlane));

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "AddDetailsIfStudsAreNested",
                Localization.GetString("globalCaptionUseOnlyNestedElementFaces"),
                _base.AddDetailsIfStudsAreNested));

            _ruleParameters.Add(RuleParameterExtended.CreateBooleanParameter(
                "AddDetailsIfPlatesAreNested",
                Ac.Mui.Localization.GetString("globalCaptionAddDetailsIfPlatesAreNested"),
                _base.AddDetailsIfPlatesAreNested));
        }

        public void UpdateFromRuleParameters(Document doc)
        {
            try
            {
                // Each read passes the entry key and the current config value, and its result
                // overwrites that config field.
                _base.DistanceSpacing = _ruleParameters.UpdateDoubleLength("DistanceSpacing", doc,
                    _base.DistanceSpacing);
                _base.TotalAmount = _ruleParameters.UpdateInt("TotalAmount",
                    _base.TotalAmount);
                _base.DefaultOriginPointType = _ruleParameters.UpdateEnum<OriginPointType>("rpOriginPoint",
                    _base.DefaultOriginPointType);
                _base.BottomStartOffset = _ruleParameters.UpdateDoubleLength("BottomStartOffset", doc,
                    _base.BottomStartOffset);
                _base.DefaultStudSide = _ruleParameters.UpdateEnum<OffsetFromType>("rpStudSide",
                    _base.DefaultStudSide);
                _base.DefaultPlateSide = _ruleParameters.UpdateEnum<InsertLocation>("rpPlateSide",
                    _base.DefaultPlateSide);
                _base.RotateAngle = _ruleParameters.UpdateDoubleAngle("RotateAngle", doc,
                    _base.RotateAngle);
                // Type info is read back between the rotation and the flags, using the same group
                // name as at creation.
                _typeVm.UpdateFromRuleParameters(_ruleParameters, doc, true,
                    GroupName);
                _base.FlipWorkPlane = _ruleParameters.UpdateBoolean("FlipWorkPlane",
                    _base.FlipWorkPlane);
                _base.AddDetailsIfStudsAreNested = _ruleParameters.UpdateBoolean("AddDetailsIfStudsAreNested",
                    _base.AddDetailsIfStudsAreNested);
                _base.AddDetailsIfPlatesAreNested = _ruleParameters.UpdateBoolean("AddDetailsIfPlatesAreNested",
                    _base.AddDetailsIfPlatesAreNested);

                try
                {
                    // For each UI item, every config entry with the same StudType takes its flag;
                    // e.g. an item unchecked in the UI sets IsSelected to false on all matching
                    // stud entries.
                    foreach (var selectMultiSelectItem in studsMultiSelectItems.Items)
                    {
                        _base.StudTypes.SelectedStudTypes.Where(st => st.Item == selectMultiSelectItem.Item).ForEachExt(x => x.IsSelected = selectMultiSelectItem.IsSelected);
                    }
                }
                catch { }
                // Plates are copied in a separate try block, so a failure while copying studs does
                // not stop this loop.
                try
                {
                    foreach (var selectMultiSelectItem in platesMultiSelectItems.Items)
                    {
                        _base.PlateTypes.SelectedStudTypes.Where(st => st.Item == selectMultiSelectItem.Item).ForEachExt(x => x.IsSelected = selectMultiSelectItem.IsSelected);
                    }
                }
                catch { }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Ignores senders that are not RuleParameterExtended; otherwise lets the type view model
        /// react using the document and full collection, then forwards the original sender and
        /// arguments. Exceptions from either step are swallowed.
        /// </summary>
        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (sender is RuleParameterExtended rpe)
                {
                    _typeVm?.PropertyChanged(rpe, _doc, RuleParameters);

                    PropertyChangedHandler?.Invoke(sender, e);
                }
            }
            catch { }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
