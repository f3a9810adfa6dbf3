/*
 * Supplies the data a measure-configuration settings editor binds to: the current settings
 * wrapper, the dimension types, text-note parameters for the configuration's category, and fixed
 * side choices. Dimension types are read once at construction. Text-note parameters start empty
 * and are reloaded each time ChangeConfigurationSettings receives a configuration. That method
 * also resolves the total dimension's stored types against the loaded list and fills missing
 * text-note parameters with the empty filter's entry. It then accepts the changes so these
 * adjustments form the baseline rather than pending edits.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using EltaTo.BimCore.Filtering.FiltersBy;
    using EltaTo.Common.Model;

    using EltaTo.Repository.Repositories.Interfaces;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.DataRepositories;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.Factories;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Enumerations;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;

    using Prism.Events;

    public class ConfigurationSettingsViewModel : ViewModelBaseForDetails
    {
        #region  Fields

        private readonly IDimensionTypesRepository _dimensionTypeRepository;

        /// <summary>
        /// Queried per category; the category comes from the first rule of the configuration being
        /// loaded.
        /// </summary>
        private readonly IRepositoryGetByIdGetForCategory<DisplayModel> _textNoteParametersRepository;
        private IEventAggregator _eventAggregator;

        #endregion

        #region  Constructors

        /// <summary>
        /// Only the dimension-type repository is checked for null; DisplayTextNoteSettings defaults
        /// to true.
        /// </summary>
        public ConfigurationSettingsViewModel(
                        IEventAggregator eventAggregator,
                        IDimensionTypesRepository dimensionTypeRepository,
                        IRepositoryGetByIdGetForCategory<DisplayModel> textNoteParametersRepository,
            bool displayTextNoteSettings = true)
        {
            DisplayTextNoteSettings = displayTextNoteSettings;
            if (dimensionTypeRepository == null)
            {
                throw new ArgumentNullException();
            }
            _textNoteParametersRepository = textNoteParametersRepository;
            _dimensionTypeRepository = dimensionTypeRepository;
            _eventAggregator = eventAggregator;
            Initialize();
        }

        #endregion

        #region Properties

        public bool FirstDimensionOffsetsIsExpandedUI { get; set; }

        public bool TotalDimensionIsExpandedUI { get; set; }

        public MeasureConfigurationSettingsWrapper ConfigurationSettings { get; private set; }

       /// <summary>
       /// Null until ChangeConfigurationSettings has run, so bindings see null before any
       /// configuration is loaded.
       /// </summary>
       public TotalMeasureDetailsWrapper TotalMeasureDetails
        {
            get
            {
                if (ConfigurationSettings == null)
                {
                    return null;
                }

                return ConfigurationSettings.TotalMeasureDetails;
            }
        }

        public IEnumerable<DisplayModel> DimensionTypes { get; private set; }

        public IEnumerable<DisplayModel> TextNoteParameters { get; private set; }

        public IEnumerable<HorizontalDirection> HorizontalSides { get; private set; }

        public IEnumerable<VerticalDirection> VerticalSides { get; private set; }

        public bool DisplayTextNoteSettings { get; set; }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Settings must be assigned first, because TotalMeasureDetails reads through
        /// ConfigurationSettings; settings must not be null.
        /// </summary>
        public void ChangeConfigurationSettings(
            MeasureConfigurationSettingsWrapper settings,
            MeasureConfigurationWrapper configuration)
        {
            ConfigurationSettings = settings;
            // Each stored dimension type goes through the inherited LoadDimensionDisplayModels
            // together with the repository and the loaded list, and the result replaces the stored
            // value.
            TotalMeasureDetails.VerticalDimensionType = LoadDimensionDisplayModels(_dimensionTypeRepository, DimensionTypes, TotalMeasureDetails.VerticalDimensionType);
            TotalMeasureDetails.HorizontalDimensionType = LoadDimensionDisplayModels(_dimensionTypeRepository, DimensionTypes, TotalMeasureDetails.HorizontalDimensionType);
            // The first rule (null when there are none) is passed through the factory's
            // invalid-category helper to get the category used for the lookup.
            TextNoteParameters = _textNoteParametersRepository.GetForCatagory(DefaultMeasureConfigurationFactory.GetCategoryForParametersWhenCategoryInvalid(configuration.Model.Rules.FirstOrDefault()));
            var filter = new EmptyFilterBy<Autodesk.Revit.DB.Element, Autodesk.Revit.DB.Parameter>();
            // A text-note parameter without a stored choice is set to the empty filter when
            // settings are loaded.
            if (TotalMeasureDetails.HorizontalTextNote.Parameter == null)
            {
                TotalMeasureDetails.HorizontalTextNote.Parameter = new DisplayModel(filter.Guid, filter.Name);
            }
            if (TotalMeasureDetails.VerticalTextNote.Parameter == null)
            {
                TotalMeasureDetails.VerticalTextNote.Parameter = new DisplayModel(filter.Guid, filter.Name);
            }
            // Accepting makes the resolved types and filled-in parameters the baseline of
            // TotalMeasureDetails, so its change tracking does not count them as user edits.
            TotalMeasureDetails.AcceptChanges();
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
            DimensionTypes = _dimensionTypeRepository.Get();
            // Starts as an empty list so the parameter binding has a non-null source before any
            // configuration is loaded.
            TextNoteParameters = new List<DisplayModel>();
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
