/*
 * Hosts the girder position and girder type view models and decides whether the dialog may be
 * confirmed. It subscribes to the add and remove error events those children publish and mirrors
 * their messages in its own error dictionary. OK stays disabled while that dictionary holds any
 * entry. OK recalculates the insertion line once more and closes with true; Close closes with
 * false.
 */
using System;
using System.Linq;
using EltaTo.Common.Events;
using EltaTo.ElementExtentions;
using EltaTo.Wpf.Extensions.Base;
using Prism.Events;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Roof.Girders.ViewModels
{
    public class GirderInsertionViewModel : ViewModelBaseWithUIValidation
    {
        #region Private Fields
        private IEventAggregator _eventAggregator;

        #endregion Private Fields

        #region Public Fields

        #endregion Public Fields

        #region Public Props

        private DocumentContainer _docH;
        private GirderInsertPositionViewModel _positionVm;
        private GirderSymbolSelectionViewModel _girderSymbolSelectionVM;
        #region Commands
        public RelayCommandWithRS OkCommand { get; private set; }
        public RelayCommandWithRS CloseCommand { get; private set; }
        #endregion Commands

        public GirderInsertPositionViewModel PositionVM
        {
            get { return _positionVm; }
            set { SetProperty(ref _positionVm, value); }
        }
        public GirderSymbolSelectionViewModel GirderSymbolSelectionVM
        {
            get { return _girderSymbolSelectionVM; }
            set { SetProperty(ref _girderSymbolSelectionVM, value); }
        }

        #endregion Public Props

        #region Public Constructors

        public GirderInsertionViewModel(
            DocumentContainer docH,
            IEventAggregator eventAggregator,
            GirderInsertPositionViewModel positionVM,
            GirderSymbolSelectionViewModel girderSymbolSelectionVM)

        {
            _docH = docH;
            _eventAggregator = eventAggregator;
            // Children arrive already constructed, so errors they published while initializing
            // went out before SubscribeEvents runs and are not collected here.
            PositionVM = positionVM;
            GirderSymbolSelectionVM = girderSymbolSelectionVM;
            Initialize();
            SubscribeEvents();

        }

      

       


        #endregion Public Constructors

        #region Private Events


        private void SubscribeEvents()
        {
            // The overloads taking ViewModelError bridge these events into the base class's
            // string-keyed error methods.
            _eventAggregator.GetEvent<AddViewModelErrorEvent>().Subscribe(AddUIValidationError);
            _eventAggregator.GetEvent<RemoveViewModelErrorEvent>().Subscribe(RemoveUIValidationError);
        }

        private void OkCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            CanExecuteOkCommand(null);
        }

        #endregion Private Events

        #region Private Methods

        private void Initialize()
        {
            OkCommand = new RelayCommandWithRS(ExecuteOkCommand, CanExecuteOkCommand);
            CloseCommand = new RelayCommandWithRS(ExecuteCloseCommand);
        }

        public override void ViewLoaded()
        {

            LoadConfigs();
        }

        private void LoadConfigs()
        {
            
        }


        /// <summary>
        /// Enabled only while no error is recorded; for example, one active distance error from the
        /// position view model disables OK until a later calculation removes it.
        /// </summary>
        private bool CanExecuteOkCommand(object obj)
        {
            return !_uiErrors.Any();
        }
        private void ExecuteOkCommand(object obj)
        {
            // Recalculates from the current inputs so GirderInsertionData.LC reflects the latest
            // edits before the view closes with a true result.
            PositionVM.CalculateInsertionLine();
            CloseView(true);
        }
        private void ExecuteCloseCommand(object obj)
        {
         
            CloseView(false);
        }
        public void AddUIValidationError(ViewModelError error)
        {
            // Events with a blank property path or blank message are ignored, so only complete
            // errors are recorded.
            if (!String.IsNullOrWhiteSpace(error?.PropertyPath))
            {
                if (!String.IsNullOrWhiteSpace(error?.ErrorContent))
                {
                    AddUIValidationError(error.PropertyPath, error.ErrorContent);
                }
            }
        }
        public void RemoveUIValidationError(ViewModelError error)
        {
            // Blank paths are ignored; otherwise the key is removed through the base method.
            if (!String.IsNullOrWhiteSpace(error?.PropertyPath))
            {
                RemoveUIValidationError(error.PropertyPath);
            }
        }
        #endregion Private Methods
    }
}
