/*
 * Hosts the editor for a single element measure rule in a dialog and saves the rule when the user
 * confirms. Load must be called after construction: it wraps the rule from the provider, hands it
 * to the inner DimensionConfigurationViewModel and refreshes the OK button. OK saves the rule's
 * model through the repository and closes with true; Cancel closes with false. The Close handler
 * then accepts or rejects the wrapper's tracked changes according to that result. OK is enabled
 * only while a rule is loaded and valid, and is re-evaluated whenever the rule's validation errors
 * change.
 */
namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels
{
    using System.ComponentModel;

    using Prism.Events;

    using EltaTo.Common.ValueProviders.Interfaces;
    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;
    using EltaTo.Revit.FramingDimensioning.DataAccess.EntityRepository;
    using EltaTo.Revit.FramingDimensioning.BusinessLogic.Model.Rule;

    using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ModelWrappers;
    using EltaTo.Wpf.Extensions.Base;

    public class DimensionConfigurationMainViewModel : ViewModelBaseForDetails
    {
        #region  Fields

        private readonly IEventAggregator _eventAggregator;

        private readonly ISaveRepository<ElementMeasureRule> _elementMeasureRepository;
        private readonly IProvider<ElementMeasureRule> _measureRuleProvider;
        private readonly string _ruleName;

        #endregion

        #region  Constructors

        public DimensionConfigurationMainViewModel(
            DimensionConfigurationViewModel dimensionConfigurationViewModel,
            ISaveRepository<ElementMeasureRule> elementMeasureRepository,
            IProvider<ElementMeasureRule> measureRuleProvider,
            IEventAggregator eventAggregator,

            string ruleName)
        {
            DimensionConfigurationViewModel = dimensionConfigurationViewModel;
            _elementMeasureRepository = elementMeasureRepository;
            _measureRuleProvider = measureRuleProvider;

            _eventAggregator = eventAggregator;
            _ruleName = ruleName;
            Initialize();
        }

        #endregion
        #region Properties

        public DimensionConfigurationViewModel DimensionConfigurationViewModel { get; private set; }

        public ElementExtentions.DocumentContainer DocHolder { get; set; }

        #endregion
        #region Commands

        public RelayCommand OkCommand { get; private set; }

        public RelayCommand CancelCommand { get; private set; }

        #endregion

        #region PublicMethods

        /// <summary>
        /// Each call asks the provider for the rule again and replaces the wrapper being edited.
        /// </summary>
        public void Load()
        {
            var rule = new ElementMeasureRuleWrapper(_measureRuleProvider.Provide());
            ChangeRule(rule);
            // Needed because setting the rule raises no ErrorsChanged, so OK's enabled state would
            // otherwise keep its value from before loading.
            OkCommand.OnCanExecuteChanged();
        }

        #endregion

        #region CommandMethods

        /// <summary>
        /// The model is saved before closing; the Close handler then accepts the wrapper's changes
        /// because the dialog result is true.
        /// </summary>
        private void ExecutOkCommand(object obj)
        {
            _elementMeasureRepository.Save(DimensionConfigurationViewModel.Rule.Model);
            CloseView(true);
        }

        /// <summary>
        /// False before Load has run, so OK is disabled until a rule exists.
        /// </summary>
        private bool CanExecutOkCommand(object obj)
        {
            if (DimensionConfigurationViewModel.Rule == null)
            {
                return false;
            }
            return DimensionConfigurationViewModel.Rule.IsValid;
        }
        private void ExecuteCancelCommand(object obj)
        {
            CloseView(false);
        }

        #endregion

        #region HelperMethods

        /// <summary>
        /// The new rule is subscribed before the old one is unsubscribed. The old wrapper is still
        /// the inner view model's Rule at that point, because it is replaced only on the last line.
        /// </summary>
        private void ChangeRule(ElementMeasureRuleWrapper rule)
        {
            rule.ErrorsChanged += UpdateCanExecute;
            if (DimensionConfigurationViewModel.Rule != null)
            {
                DimensionConfigurationViewModel.Rule.ErrorsChanged -= UpdateCanExecute;
            }
            DimensionConfigurationViewModel.ChangeRule(rule);

        }

        private void UpdateCanExecute(object sender, DataErrorsChangedEventArgs e)
        {
            OkCommand.OnCanExecuteChanged();
        }

        /// <summary>
        /// Runs on the Close event with the dialog result. Rule is used without a null check, so
        /// Load must have run before the view closes.
        /// </summary>
        private void CancelChanges(bool save)
        {
            if (save)
            {
                DimensionConfigurationViewModel.Rule.AcceptChanges();
            }
            else
            {
                DimensionConfigurationViewModel.Rule.RejectChanges();
            }
        }

        #endregion

        #region PrivateMethods

        private void Initialize()
        {
            // The Close handler is attached before the commands are created, so every close, by OK
            // or Cancel, settles the rule's pending changes.
            Close += CancelChanges;
            SubscribeEvents();
            InitializeCommands();
        }

        private void SubscribeEvents()
        {

        }

        private void InitializeCommands()
        {
            OkCommand = new RelayCommand(ExecutOkCommand, CanExecutOkCommand);
            CancelCommand = new RelayCommand(ExecuteCancelCommand);
        }

        #endregion
    }
}
