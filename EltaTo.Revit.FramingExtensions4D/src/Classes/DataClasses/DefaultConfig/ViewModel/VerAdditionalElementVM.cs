/*
 * Holds the editing state for one vertical additional element: it wraps an AdditionalVerticalInfo,
 * builds its list of rule parameters through an AdditionalVerticalElementBlockVm, and reacts when
 * the user edits those parameters. The constructor only stores the info, the optional lock
 * callback and a type filter, which is narrowed to studs for most configurations.
 * CreateRuleParameters must run before PropertyChangedMy or UpdateFromRuleParameters can do
 * anything, because it is the place that sets _doc, _blockVm and the shared parameter collection.
 * Edits go first to the block view model, then to the base class handling, and then to local rules
 * for the rotate and lock-to parameters. The static Create* methods build single parameters for
 * callers.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Ac.Mui;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.AdditionalVerticalBlock;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Common;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.AdditionalElement.Vertical;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.FilterTypes.ByUsage;
using EltaTo.Revit.FramingExtensions4D.Classes.Framing.Bracing.Brace;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Classes.Utils;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Prism.Events;
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel
{
    /// <summary>
    /// Exposes the block view model's parameter collection as its own through RuleParameters, so
    /// both objects read and change the same list.
    /// </summary>
    public class VerAdditionalElementVM : CommonTypeInfoBaseVM, IRuleParameterExtendedProvider, INotifyPropertyChanged
    {
        [XmlIgnore]
        public bool IsSteel;
        /// <summary>
        /// The wrapped element data. CreateRuleParameters fills in its group fields, and GroupName
        /// reads and writes through to it.
        /// </summary>
        private AdditionalVerticalInfo _base;
        /// <summary>
        /// Read and written only through StudsType. CreateRuleParameters chooses its own stud type
        /// locally and does not read this field.
        /// </summary>
        private StudType _studsType = StudType.VerAdditionalElementStud;
        private Document _doc;
        private bool _isVisible = true;
        /// <summary>
        /// May be null. It is called with true when the lock-to value becomes FromSelectedExternal
        /// and with false for any other lock-to value.
        /// </summary>
        private readonly Action<bool> _lockToElementSettingChanged;

        #region Properties

        /// <summary>
        /// Returns the same instance the constructor stored. Replacing it changes which object
        /// GroupName and any later CreateRuleParameters call work on.
        /// </summary>
        public AdditionalVerticalInfo _base1
        {
            get { return _base; }
            set { _base = value; }
        }

        /// <summary>
        /// Null until CreateRuleParameters runs. It then holds the block view model's collection
        /// object itself, not a copy.
        /// </summary>
        public ObservableCollectionEx<RuleParameterExtended> RuleParameters
        {
            get { return _ruleParameters; }
            set { _ruleParameters = value; }
        }

        #endregion

        /// <summary>
        /// The filter is adjusted inside the base initializer call, so the base class only ever
        /// receives the final filter. InjectAdditionalFilterIfNeeded is static for that reason.
        /// </summary>
        public VerAdditionalElementVM(AdditionalVerticalInfo vertInfo, ConfigurationType ct,
                                      TypesFilter typesFilter, Action<bool> lockToElementSettingChanged = null)
            : base(vertInfo, InjectAdditionalFilterIfNeeded(typesFilter, ct), ct)
        {
            _lockToElementSettingChanged = lockToElementSettingChanged;
            _base = vertInfo;
        }

        /// <summary>
        /// For a framing configuration that is neither siding nor WoodLog, the incoming filter is
        /// wrapped in a TypesFilterWithAdditionalFilter that also applies FilterByUsage.OnlyStud.
        /// Siding and WoodLog configurations get the filter back unchanged.
        /// </summary>
        private static TypesFilter InjectAdditionalFilterIfNeeded(TypesFilter typesFilter, ConfigurationType ct)
        {
            bool sidingConfiguration = ConfigurationTypeUtils.IsSidingConfiguration(ct);
            if (!sidingConfiguration && ct != ConfigurationType.WoodLog)
                typesFilter = new TypesFilterWithAdditionalFilter(typesFilter, FilterByUsage.OnlyStud, "FilterByUsage.OnlyStud");
            return typesFilter;
        }

        public void CreateRuleParameters(Document doc, BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, AdditionalElementType additionalElementType, IEventAggregator eventAggregator,
            bool isModify = false, bool showSelectStartOffsetElementButton=true)
        {
            // Stored so that PropertyChangedMy can later pass the document to the base handling.
            _doc = doc;
            
            _isModify = isModify;

            // A blank GroupUid marks an element that is not yet grouped. It becomes element 1 of a
            // new one-element group with a fresh GUID. An existing GroupUid keeps its number and
            // position in the group.
            if (string.IsNullOrWhiteSpace(_base.GroupUid))
            {
                _base.Number = 1;
                _base.NumberInGroup = 1;
                _base.GroupUid = Guid.NewGuid().ToString();
            }
            // Only SupportStudVertical elements use the support-stud type. Every other element
            // type uses the ordinary additional-element stud.
            StudType studType = StudType.VerAdditionalElementStud;
            if (additionalElementType == AdditionalElementType.SupportStudVertical)
                studType = StudType.VerAdditionalElementSupportStud;
            // _typesFilter is the base class copy, which is the possibly narrowed filter from the
            // constructor, not the raw argument.
            _blockVm = new AdditionalVerticalElementBlockVm(_base, additionalElementType, studType, AllowMove: true,
                AllowAllTypesMove: true, _typesFilter, _doc, null, false, eventAggregator);

            _blockVm.CreateCustomJoinRuleParameters(beamCache, ct, mt, false);
            // From this assignment on, anything added to _ruleParameters also appears in the block
            // view model's list.
            RuleParameters = _blockVm.RuleParameters;

            if (showSelectStartOffsetElementButton)
            {
                // Appended to the end of the shared collection after the block's own parameters.
                // Its command can always execute.
                var buttonRuleVisibility = new RuleParameterExtendedWithCommand
                {
                    Name = "pickElementToOffsetFrom",
                    Caption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                    Command = new RelayCommandWithRS(param =>
                    {
                    }, param => true),
                    CommandCaption = FramingLocalizationUtils.GetString("globalCaptionSelectLineBasedElement"),
                };


                _ruleParameters.Add(buttonRuleVisibility);
            }
        }


        /// <summary>
        /// Builds a length parameter with the array spacing caption. Its validation goes through
        /// Validator.ValidateDouble, wrapped in a WeakFunc.
        /// </summary>
        public static RuleParameterExtended CreateSpacingParameter(Document doc, double spacing)
        {
            var ruleParameterExtended = RuleParameterExtended.CreateLength(doc, "ruleSpacing",
                Localization.GetString("globalCaptionArraySpacing"),
                spacing, string.Empty, true, false);
            ruleParameterExtended.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ruleParameterExtended;
        }

        public static RuleParameterExtended CreateDistanceFromLockedParameter(double distanceFromLock,
            AdditionalElementType additionalElementType, Document doc)
        {
            string caption = Localization.GetString("globalCaptionDistanceFromLocked");
            // SupportStudVertical measures from the locked start, so it gets a different caption.
            // All other types use the plain caption.
            if (additionalElementType == AdditionalElementType.SupportStudVertical)
                caption = Localization.GetString("globalCaptionDistanceFromLockedStart");
            var ruleParameterExtended = RuleParameterExtended.CreateLength(doc, "ruleDistanceFromLocked",
                caption, distanceFromLock, string.Empty, true, false);
            ruleParameterExtended.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ruleParameterExtended;
        }

        /// <summary>
        /// The tooltip string carries the allowed range 1 to 100. PropertyChangedMy rewrites it to
        /// 500 when rotation is switched on.
        /// </summary>
        public static RuleParameterExtended CreateNumberRule(int number)
        {
            var ruleParameterExtended = new RuleParameterExtended
            {
                Name = "numberRule",
                Caption = Localization.GetString("globalCaptionNumber"),
                ValueString = Convert.ToString(number),
                ToolTipDescription = "maximum100;minimum1"
            };
            ruleParameterExtended.SetDataType(typeof(int));
            return ruleParameterExtended;
        }

        /// <summary>
        /// Always returns the constant. The setter throws away any assigned value, so serialization
        /// or binding cannot change it.
        /// </summary>
        [XmlIgnore]
        public string TAG { get { return "Nogging"; } set { } }
        public string DisplayName { get; set; }
        private bool _isModify;

        [XmlIgnore]
        public StudType StudsType
        {
            get { return _studsType; }
            set { _studsType = value; }
        }

        public string GroupName
        {
            get { return _base.GroupName; }
            set { _base.GroupName = value; }
        }

        /// <summary>
        /// Returns false only in one case: the element is being modified, its current lock
        /// direction is from start or end, and the candidate is not. For example, when modifying an
        /// element locked FromStart, any direction outside start/end is rejected and everything
        /// else passes. It matches the Predicate&lt;MeasureDirection&gt; shape that
        /// CreateLockToParameter accepts.
        /// </summary>
        public bool WhenIsModifyAllowOnlySomePositions(MeasureDirection enu)
        {
            return !(_isModify && MeasureDirectionUtils.IsFromStartOrEnd(_base.Settings.LockToElementSettings.LockDirectionForm) && !MeasureDirectionUtils.IsFromStartOrEnd(enu));
        }

        public static RuleParameterExtended CreateOffsetParameter(Document doc, double offset)
        {
            var s = "";
            var ruleParameterExtended = RuleParameterExtended.CreateLength(doc, "ruleOffset",
                Localization.GetString("globalCaptionDistanceSpacing"), offset, s,
                true, false);
            ruleParameterExtended.ValidationCallback = new WeakFunc<Document, RuleParameterExtended, string>(Validator.ValidateDouble);
            return ruleParameterExtended;
        }

        /// <summary>
        /// With no filter, every direction except FromInsertedPoint is offered. The selected value
        /// is set even when the filter removed it from the options.
        /// </summary>
        public static RuleParameterExtended CreateLockToParameter(MeasureDirection selectedValue, Predicate<MeasureDirection> filter = null)
        {
            var ruleParameterExtended = new RuleParameterExtended {Name = "ruleLockTo", Caption = Localization.GetString("globalCaptionLockVerticalTo")};
            if (filter == null) filter = x => true;
            foreach (MeasureDirection direction in Enum.GetValues(typeof (MeasureDirection)))
            {
                if (direction != MeasureDirection.FromInsertedPoint && filter(direction))
                    ruleParameterExtended.AddKeyValue(Enum.GetName(typeof (MeasureDirection), direction),
                        MeasureDirectionUtils.GetCaption(direction),"");
            }
            ruleParameterExtended.ValueString = Enum.GetName(typeof (MeasureDirection), selectedValue);
            ruleParameterExtended.SetDataType(typeof (string));
            return ruleParameterExtended;
        }

        /// <summary>
        /// Offers every InsertDirection value as an option, captioned with its description
        /// attribute.
        /// </summary>
        public static RuleParameterExtended CreateDirectionFromSelectedParameter(InsertDirection selectedValue)
        {
            var ruleParameterExtended = new RuleParameterExtended();
            ruleParameterExtended.Name = "ruleInsertFromDirection";
            ruleParameterExtended.Caption = FramingLocalizationUtils.GetString("globalCaptionInsertFromDirection");
            foreach (InsertDirection direction in Enum.GetValues(typeof (InsertDirection)))
            {
                ruleParameterExtended.AddKeyValue(Enum.GetName(typeof (InsertDirection), direction),
                    EnumHellper.GetDescription(direction),"");
            }
            ruleParameterExtended.ValueString = Enum.GetName(typeof (InsertDirection), selectedValue);
            ruleParameterExtended.SetDataType(typeof (string));
            return ruleParameterExtended;
        }

        /// <summary>
        /// Visible only for horizontal additional elements and vertical support studs. Options are
        /// limited to sides valid for the additional-element stud, and the current selection comes
        /// from _base.AddToSide.
        /// </summary>
        private RuleParameterExtended CreateFrameSideRule(AdditionalElementType additionalElementType)
        {
            var ruleParameterExtended = new RuleParameterExtended
            {
                IsVisible = additionalElementType == AdditionalElementType.HorizontalAdditionalElement ||
                            additionalElementType == AdditionalElementType.SupportStudVertical,
                Name = "ruleFrameSide",
                Caption = FramingLocalizationUtils.GetString("globalCaptionFrameSide")
            };
            foreach (BraceAddPossiton direction in Enum.GetValues(typeof (BraceAddPossiton)))
            {
                if (direction.IsValidForUserInterface(StudType.VerAdditionalElementStud))
                    ruleParameterExtended.AddKeyValue(Enum.GetName(typeof (BraceAddPossiton), direction),
                        direction.GetCaption(StudType.INVALID), "");
            }
            ruleParameterExtended.ValueString = Enum.GetName(typeof (BraceAddPossiton), _base.AddToSide);
            ruleParameterExtended.SetDataType(typeof (string));
            return ruleParameterExtended;
        }

        #region RebuildProcessComponents

        public void UpdateFromRuleParameters(Document doc, bool updateParams = false)
        {
            // Does nothing before CreateRuleParameters, because _blockVm is still null.
            _blockVm?.UpdateCustomJoinParameters();
        }

        private InsertDirection GetDirectionFromSelected()
        {
            // Reads ruleInsertFromDirection through UpdateEnum and passes the current
            // DirectionFromSelected setting.
            return _ruleParameters.UpdateEnum<InsertDirection>("ruleInsertFromDirection",
                _base.Settings.LockToElementSettings.DirectionFromSelected);
        }

        private MeasureDirection GetLockDirectionFormValue()
        {
            // Throws if ruleLockTo is missing or holds a name that is not a MeasureDirection.
            // PropertyChangedMy's catch absorbs that.
            return (MeasureDirection)Enum.Parse(typeof(MeasureDirection), _ruleParameters.FindParameter("ruleLockTo").GetValueString());
        }


        #endregion

        #region OnPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        [XmlIgnore]
        public PropertyChangedEventHandler PropertyChangedHandler;
        private AdditionalVerticalElementBlockVm _blockVm;
        private ObservableCollectionEx<RuleParameterExtended> _ruleParameters;

        [XmlIgnore]
        public bool IsVisible
        {
            get { return _isVisible; }
            set { _isVisible = value; }
        }

        public void PropertyChangedMy(object sender, PropertyChangedEventArgs e)
        {
            try
            {
                // The block view model sees every change first, including senders that are not
                // rule parameters.
                _blockVm?.PropertyChangedMy(sender, e);
                var ruleParameterExtended = sender as RuleParameterExtended;
                if (ruleParameterExtended == null) return;
               
                // Runs before the rotate and lock-to rules below, so those rules act on values the
                // base handling has already processed.
                base.PropertyChanged(ruleParameterExtended, _doc, RuleParameters);
                
                if (ruleParameterExtended.Name == "ruleRotate90")
                {
                    var par = RuleParameters.FindParameter("numberRule");
                    if (par != null)
                    {
                        // With rotation on, the number means rows and may go up to 500, and
                        // spacing becomes read-only. With rotation off, it goes back to a count of
                        // 1 to 100 with spacing editable.
                        if (ruleParameterExtended.GetValueBoolean())
                        {
                            par.Caption = Localization.GetString("globalCaptionNumberOfRows");
                            par.ToolTipDescription = "maximum500;minimum1";
                            // If there is no ruleSpacing parameter, FirstOrDefault returns null.
                            // The resulting exception is swallowed, so only the spacing update is
                            // skipped.
                            try { RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = true; } catch { }
                        }
                        else
                        {
                            par.Caption = Localization.GetString("globalCaptionNumber");
                            par.ToolTipDescription = "maximum100;minimum1";
                            try { RuleParameters.FirstOrDefault(x => x.Name == "ruleSpacing").ReadOnly = false; } catch  {  }
                        }
                    }

                }
                else if (ruleParameterExtended.Name == "ruleLockTo" && ruleParameterExtended.IsVisible)
                {
                    var lockDirectionFormValue = GetLockDirectionFormValue();

                    _lockToElementSettingChanged?.Invoke(lockDirectionFormValue == MeasureDirection.FromSelectedExternal);

                    RuleLockToChanged(_ruleParameters, lockDirectionFormValue);
                }
            }
            catch { }
        }

        /// <summary>
        /// Start/end locking fixes the insert direction and makes it read-only. For example,
        /// FromStart forces Right, and any other start/end value forces Left. Other lock values
        /// make the field editable again and leave its value as it is.
        /// </summary>
        public static void RuleLockToChanged(ObservableCollectionEx<RuleParameterExtended> ruleParameters, MeasureDirection lockDirectionFormValue)
        {
            try
            {
                ruleParameters.SetReadOnlyForParameter("ruleInsertFromDirection", MeasureDirectionUtils.IsFromStartOrEnd(lockDirectionFormValue));
                if (MeasureDirectionUtils.IsFromStartOrEnd(lockDirectionFormValue))
                {
                    var ruleParameterExtended = ruleParameters.FindParameter("ruleInsertFromDirection");
                    var insertDirection = lockDirectionFormValue == MeasureDirection.FromStart
                        ? InsertDirection.Right
                        : InsertDirection.Left;
                    ruleParameterExtended.ValueString = insertDirection.ToString();
                }
            }
            catch { }
        }

        #endregion OnPropertyChanged
    }
}
