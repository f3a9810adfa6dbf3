/*
 * View model behind the integer dialog, holding the bound Number. OK is enabled only while the
 * base class records no UI validation errors. OK reports a close result of true and Cancel reports
 * false, both through the base CloseView.
 */
using System.Linq;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.CommonControls.UI.GetValueViews;

public class GetIntValueViewModel : ViewModelBaseWithUIValidation
{
    #region Private fields

    /// <summary>
    /// The default of 2 is always overwritten by the constructor's initialValue.
    /// </summary>
    private int _number = 2;

    #endregion

    #region Commands ********************************************************************

    public RelayCommand OkCommand { get; private set; }
    public RelayCommand CancelCommand { get; private set; }

    #endregion

    #region Constructor *****************************************************************

    public GetIntValueViewModel(int initialValue)
    {
        _number = initialValue;
        InitializeCommands();
        // Every property change, including Number edits, re-queries OK's CanExecute, so the button
        // follows the error set in _uiErrors. InitializeCommands must run first so OkCommand is
        // not null when this handler fires.
        PropertyChanged += (s, e) => { OkCommand.OnCanExecuteChanged(); };
    }

    #endregion

    #region Properties ******************************************************************

    public int Number
    {
        get => _number;

        set => SetProperty(ref _number, value, nameof(Number));
    }

    #endregion

    #region Private methods *************************************************************

    private void InitializeCommands()
    {
        OkCommand = new RelayCommand(ExecuteOkCommand, CanExecuteOkCommand);
        CancelCommand = new RelayCommand(ExecuteCancelCommand);
    }

    private bool CanExecuteOkCommand(object obj)
    {
        // Reads only the errors already recorded and does not validate Number itself.
        return !_uiErrors.Any();
    }

    private void ExecuteOkCommand(object obj)
    {
        CloseView(true);
    }

    private void ExecuteCancelCommand(object obj)
    {
        CloseView(false);
    }

    #endregion
}
