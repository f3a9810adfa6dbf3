using System.Linq;
using Ac.Mui;
using EltaTo.CollectionExtensions;
using EltaTo.CommonControls.Filtering.Implementations.Persistance;
using EltaTo.CommonControls.UI.ItemsSelection;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Config;
using EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.Util;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Controlers;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.Model;
using EltaTo.Revit.FramingExtensions4D.Classes.Joins.CustomFramingJoins.ViewModel;
using EltaTo.Revit.FramingExtensions4D.Classes.Mark;
using EltaTo.Revit.FramingExtensions4D.Forms.RP;
using EltaTo.Revit.FramingExtensions4D.FramingJoins.JoinTypes;
using EltaTo.Wpf.Extensions.EventsHandlers.WeakAction;
using EltaTo.Wpf.Extensions.ObservableCollections;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.DataClasses.DefaultConfig.ViewModel.Openings
{
    /// <summary>
    /// A settings tab that edits one block of members made as a custom join (plates, trimmers,
    /// noggings, vertical blocks): the block's join editor with the member types of the document,
    /// under the rule "customJoinRuleParameter". The block is edited in place; the rule may hand
    /// back another block, which UpdateCustomJoinParameters takes.
    /// </summary>
    public class CustomJoinVmBase : DoubleTabOpeningRuleParameterProviderBase
    {
        protected CustomConnectionBase _customConnection;
        protected readonly bool _extendEndsEnabled;
        protected readonly bool _isInstanceConfiguration;
        protected readonly TypesFilter _typesFilter;
        protected readonly Document _doc;
        protected readonly IEventAggregator _eventAggregator;
        private readonly CustomJoinDrawDirection _drawDirection;

        /// <summary>
        /// The join the block stands in; left unset, the block's identity is an opening element's
        /// (by its member kind) rather than a wall join's.
        /// </summary>
        protected WallJoinType? _connectionType;

        public CustomJoinVmBase(CustomConnectionBase block, bool extendEndsEnabled, StudType studType,
            bool isInstanceConfiguration, TypesFilter typesFilter, Document doc, bool isLeftToRight,
            IEventAggregator eventAggregator, WeakFunc<string, bool> elementBelongsPredicate)
            : base(elementBelongsPredicate)
        {
            _customConnection = block;
            _extendEndsEnabled = extendEndsEnabled;
            StudsType = studType;
            _isInstanceConfiguration = isInstanceConfiguration;
            _typesFilter = typesFilter;
            _doc = doc;
            _drawDirection = isLeftToRight ? CustomJoinDrawDirection.LeftToRight : CustomJoinDrawDirection.RightToLeft;
            _eventAggregator = eventAggregator;
            RuleParameters = new ObservableCollectionEx<RuleParameterExtended>();
        }

        public CustomConnectionBase CustomConnection => _customConnection;

        /// <summary>
        /// The same list as RuleParameters, for the tabs built on this one.
        /// </summary>
        protected ObservableCollectionEx<RuleParameterExtended> _ruleParameters
        {
            get => RuleParameters;
            set => RuleParameters = value;
        }

        /// <summary>
        /// Builds the join editor of the block for the configuration type: the member types the
        /// document offers for the material, the join configuration stored in the settings or else
        /// the default of its kind, and a "-- Select --" entry on top where a frame is edited or
        /// the block has members. With isReadOnly the editor of a frame's own settings (an
        /// instance) is shown but not changed.
        /// </summary>
        public virtual void CreateCustomJoinRuleParameters(BeamTypesCahce beamCache, ConfigurationType ct,
            StructuralMaterialType mt, bool isReadOnly = true)
        {
            _customConnection.UiData.Identity = CreateIdentity(ct);
            _customConnection.Definition.Identity = CreateIdentity(ct);

            var types = new RuleParameterExtended { ComboBoxRevitVMDataContext = new ComboBoxRevitVM() };
            DefaultSettingsUtilities.FillBeamTypesWithFamilySymbols(_doc, _typesFilter, beamCache, mt, types,
                GLOBAL_STATE.GetFamilyFilter(_doc, ct, false, false), ct,
                GLOBAL_STATE.GetFamilyStrictByFiltervalue(ct, false), false, false);
            _customConnection.ComboBoxRevitVMDataContext = types.ComboBoxRevitVMDataContext;

            if (string.IsNullOrWhiteSpace(_customConnection.Definition.ConfigurationName))
            {
                _customConnection.Definition = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                    CustomJoinVmRepository.GetDefaultConfigThenEmpty(_customConnection.Definition.Identity),
                    _customConnection.Definition);
            }

            if (_isInstanceConfiguration || _customConnection.Definition.Items.Count > 0)
            {
                var empty = CustomConnectionToConnectionWithTypesConverter.ConvertToWithTypes(
                    _customConnection.Definition, _customConnection.Definition, _customConnection);
                empty.ConfigurationName = Localization.GetString("listItemSelect", "-- Select --");
                empty.GUID = "-1";
                empty.IsConfigurationTypesValid = true;
                _customConnection.UiData.AllAvailableConfigurations.Insert(0, empty);
            }

            _customConnection.Definition.Items.ForEachExt(x => x.TypeDefinition._doc = _doc);
            _customConnection.Definition.Items
                .Where(x => x.JoinItemDefinition?.TypeDefinition != null)
                .ForEachExt(x => x.JoinItemDefinition.TypeDefinition._doc = _doc);
            _customConnection.Definition.Items.ForEachExt(x => x.ComboBoxRevitVMDataContext =
                new ComboBoxRevitVM(_customConnection.ComboBoxRevitVMDataContext.Items, x.TypeDefinition.TypeUID));

            _customConnection.UiData.PreviewData = new CustomJoinVm
            {
                Items = new ObservableCollectionEx<ItemInJoinVm>(
                    _customConnection.Definition.Items.Select(x => x.JoinItemDefinition))
            };
            var uiData = _customConnection.UiData;
            _customConnection.Definition.RaiseConfigurationListChangedEvent = new WeakAction(
                () => uiData.OnPropertyChanged(nameof(CustomConnectionBaseUiData.AllAvailableConfigurations)),
                isStaticOrAnonymousMethod: false);
            _customConnection.Definition._eventAggregator = _eventAggregator;

            RuleParameters.Add(new RuleParameterExtended
            {
                Name = GROUP_CONST.CUSTOM_JOIN_RULE_PARAMETER,
                ValueObject = _customConnection,
                ReadOnly = isReadOnly && _isInstanceConfiguration
            });
        }

        /// <summary>
        /// Takes the block the join editor holds now (the editor may have put another one in its
        /// place).
        /// </summary>
        public void UpdateCustomJoinParameters()
        {
            if (RuleParameters?.FindParameter(GROUP_CONST.CUSTOM_JOIN_RULE_PARAMETER)?.ValueObject is CustomConnectionBase block)
            {
                _customConnection = block;
            }
        }

        /// <summary>
        /// Names the view the block is drawn for (e.g. "Sloped", or the kind of opening), which
        /// picks its preview.
        /// </summary>
        public void SetViewTagName(string viewTag)
        {
            if (_customConnection.UiData.Identity != null)
                _customConnection.UiData.Identity.ViewTag = viewTag;
            if (_customConnection.Definition.Identity != null)
                _customConnection.Definition.Identity.ViewTag = viewTag;
        }

        private CustomJoinTypeIdentity CreateIdentity(ConfigurationType ct)
        {
            if (_connectionType.HasValue)
            {
                return new CustomJoinTypeIdentity(_connectionType.Value, _extendEndsEnabled, ct)
                {
                    StudType = StudsType
                };
            }

            return new CustomJoinTypeIdentity(StudsType, _drawDirection, _extendEndsEnabled, default, ct);
        }
    }
}
