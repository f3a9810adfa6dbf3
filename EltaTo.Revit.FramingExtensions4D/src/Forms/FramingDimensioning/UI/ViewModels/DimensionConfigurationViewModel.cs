/*
 * Holds the measure rule being edited together with the lists its editor binds to: dimension types
 * loaded once at construction, and fixed horizontal and vertical side choices. ChangeRule resolves
 * the incoming rule's dimension type against the loaded types, accepts that adjustment as the
 * rule's baseline and then publishes the rule through the notifying Rule property.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System;
    using System.Collections.Generic;

    using EltaTo.Common.Model;
    using EltaTo.Repository.Repositories.Interfaces;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
    
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
    using Prism.Events;

    public class DimensionConfigurationViewModel : ViewModelBaseForDetails
    {
        #region  Fields

        private readonly IDimensionTypesRepository _dimensionTypeRepository;
        private IEventAggregator _eventAggregator;

        private ElementMeasureRuleWrapper _rule;

        #endregion

        #region  Constructors

        public DimensionConfigurationViewModel(
            IEventAggregator eventAggregator,
            IDimensionTypesRepository dimensionTypeRepository)
        {
            // Only the repository is required; the event aggregator is stored without a check.
            if (dimensionTypeRepository == null)
            {
                throw new ArgumentNullException();
            }
            _dimensionTypeRepository = dimensionTypeRepository;
            _eventAggregator = eventAggregator;
            Initialize();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Raises a change notification so the editor rebinds when a new rule is assigned.
        /// </summary>
        public ElementMeasureRuleWrapper Rule
        {
            get => _rule;

            set
            {
                _rule = value;
                OnPropertyChanged(nameof(Rule));
            }
        }

        public IEnumerable<DisplayModel> DimensionTypes { get; private set; }

        public IEnumerable<DisplayModel> TagTypes { get; private set; }
        
        public IEnumerable<HorizontalDirection> HorizontalSides { get; private set; }

        public IEnumerable<VerticalDirection> VerticalSides { get; private set; }
        #endregion

        #region PublicMethods

        /// <summary>
        /// The rule is adjusted and accepted before it is assigned. Bindings therefore first see it
        /// with no pending changes, and a later RejectChanges returns to the resolved dimension
        /// type.
        /// </summary>
        public void ChangeRule(ElementMeasureRuleWrapper rule)
        {
            rule.DimensionType = LoadDimensionDisplayModels(_dimensionTypeRepository, DimensionTypes, rule.DimensionType);
            rule.AcceptChanges();
            Rule = rule;
        }

        #endregion

        #region PrivateMethods

        private void Initialize()
        {
            LoadDimensionTypes();
            InitializeSources();
        }

        private void LoadDimensionTypes()
        {
            // Read once; rules loaded later are resolved against this same list.
            DimensionTypes =  _dimensionTypeRepository.Get();
        }

        private void InitializeSources()
        {
            // Fixed choices for the side combo boxes: Left and Right for horizontal, Bottom and
            // Top for vertical.
            HorizontalSides = new[] {
                HorizontalDirection.Left,
                HorizontalDirection.Right };
            VerticalSides = new[] {
                VerticalDirection.Bottom,
                VerticalDirection.Top };
        }

        #endregion
    }
}
