/*
 * One generic view model, with two shortcut factories, backs a dialog that shows a combobox of
 * DisplayModel items, a validated text box, or both. The factories choose which part to collapse.
 * Text validation runs in CollectErrors, which applies the configured ValidationRule to TextValue
 * and stores any message in the base class's _uiErrors under "TextValue". This happens only while
 * the text part is visible and after ViewLoaded has run. WPF triggers it through the
 * IDataErrorInfo indexer, OK runs it again before closing, and every property change refreshes
 * OK's CanExecute.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using EltaTo.Common.Model;
using EltaTo.Utilities;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Extensions.Converters;
using EltaTo.Wpf.Extensions.ValidationRules;
using Ac.Mui;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using System.Windows;

namespace EltaTo.CommonControls.UI.GetValueViews;


/// <summary>
/// Shortcut that uses T for both the text type and the selection type and returns a selection-only
/// view model.
/// </summary>
public class GetValueBySelection<T>
{
    public static GetValueComboboxWithTextViewModel<T, T> Create(List<DisplayModel<T>> availableItems, DisplayModel<T> selectedItem)
    {
        return GetValueComboboxWithTextViewModel<T, T>.CreateSelection(availableItems, selectedItem);
    }
}

/// <summary>
/// Shortcut that uses T for both type parameters and returns a text-only view model with the given
/// rule.
/// </summary>
public class GetValueByText<T>
{
    public static GetValueComboboxWithTextViewModel<T, T> Create(T initialValue, ValidationRule validation)
    {
        return GetValueComboboxWithTextViewModel<T, T>.CreateTextValue(initialValue, validation);

    }
}

public class GetValueComboboxWithTextViewModel<TText, TSelection> : ViewModelBaseWithUIValidation, IDataErrorInfo
{
    /// <summary>
    /// Never null: SetTextValueValidation replaces a null rule with an EmptyValidationRule.
    /// </summary>
    private ValidationRule _textValueValidation = new EmptyValidationRule();

    #region Private fields

    /// <summary>
    /// Stays false until ViewLoaded. Until then CollectErrors adds no error, so an invalid initial
    /// value is not flagged before the window has loaded.
    /// </summary>
    private bool _lodaded;
    /// <summary>
    /// Both visibility fields start at Visibility's default value, Visible, so a part is hidden
    /// only when a factory collapses it.
    /// </summary>
    private Visibility _textValueVisible;

    private string _textValueWatermark = Localization.GetString("labelEnterValue");

    private string _textValueLabel = Localization.GetString("labelEnterValue");

    private Visibility _comboboxVisible;

    private ObservableCollection<DisplayModel<TSelection>> _availableItems;
    private string _comboboxLabel = Localization.GetString("labelSelectValue");

    private DisplayModel<TSelection> _selectedItem;

    private TText _textValue;


    #endregion

    #region Properties ******************************************************************

    public bool Lodaded
    {
        get => _lodaded;
        set => _lodaded = value;
    }

    public RelayCommand OkCommand { get; set; }

    public RelayCommand CancelCommand { get; set; }

    public Visibility TextValueVisible
    {
        get => _textValueVisible;

        set => SetProperty(ref _textValueVisible, value, nameof(TextValueVisible));
    }

    public string TextValueWatermark
    {
        get => _textValueWatermark;

        set => SetProperty(ref _textValueWatermark, value, nameof(TextValueWatermark));
    }

    public string TextValueLabel
    {
        get => _textValueLabel;

        set => SetProperty(ref _textValueLabel, value, nameof(TextValueLabel));
    }

    public Visibility ComboboxVisible
    {
        get => _comboboxVisible;

        set => SetProperty(ref _comboboxVisible, value, nameof(ComboboxVisible));
    }

    public string ComboboxLabel
    {
        get => _comboboxLabel;

        set => SetProperty(ref _comboboxLabel, value, nameof(ComboboxLabel));
    }

    public TText TextValue
    {
        get => _textValue;

        set => SetProperty(ref _textValue, value, nameof(TextValue));
    }

    public ObservableCollection<DisplayModel<TSelection>> AvailableItems
    {
        get => _availableItems;

        set => SetProperty(ref _availableItems, value, nameof(AvailableItems));
    }

    public DisplayModel<TSelection> SelectedItem
    {
        get => _selectedItem;
        set => SetProperty(ref _selectedItem, value, nameof(SelectedItem));
    }

    #endregion

    #region Constructor *****************************************************************

    /// <summary>
    /// Shows both the text box and the combobox and preselects the first item. For an empty list,
    /// SelectedItem becomes null.
    /// </summary>
    public static GetValueComboboxWithTextViewModel<TText, TSelection> Create(List<DisplayModel<TSelection>> availableItems)
    {
        var vm = new GetValueComboboxWithTextViewModel<TText, TSelection>
        {
            AvailableItems = new ObservableCollection<DisplayModel<TSelection>>(availableItems)
        };
        vm.SelectedItem = vm.AvailableItems.FirstOrDefault();

        return vm;
    }

    /// <summary>
    /// Collapses the text part. The first item is used only when selectedItem is null. For example,
    /// items [A, B] with null select A, while items [A, B] with B select B.
    /// </summary>
    public static GetValueComboboxWithTextViewModel<TText, TSelection> CreateSelection(List<DisplayModel<TSelection>> availableItems, DisplayModel<TSelection> selectedItem)
    {
        var vm = new GetValueComboboxWithTextViewModel<TText, TSelection>
        {
            TextValueVisible = Visibility.Collapsed,
            AvailableItems = new ObservableCollection<DisplayModel<TSelection>>(availableItems)
        };
        vm.SelectedItem = selectedItem != null ? selectedItem : vm.AvailableItems.FirstOrDefault();

        return vm;
    }

    /// <summary>
    /// The rule is installed before TextValue is set. Setting TextValue only refreshes OK here,
    /// because Lodaded is still false, so no error can be recorded yet.
    /// </summary>
    public static GetValueComboboxWithTextViewModel<TText, TSelection> CreateTextValue(TText initialValue, ValidationRule validation)
    {
        var vm = new GetValueComboboxWithTextViewModel<TText, TSelection>
        {
            ComboboxVisible = Visibility.Collapsed
        };

        vm.SetTextValueValidation(validation);
        vm.TextValue = initialValue;

        return vm;
    }

    /// <summary>
    /// Private, so instances come only from the static factories. The commands are created before
    /// the handler that uses OkCommand is attached.
    /// </summary>
    private GetValueComboboxWithTextViewModel()
    {
        InitializeCommands();
        PropertyChanged += (s, e) => { OkCommand.OnCanExecuteChanged(); };
    }

    /// <summary>
    /// Returns this so the call can be chained onto a factory result.
    /// </summary>
    public GetValueComboboxWithTextViewModel<TText, TSelection> SetTextValueValidation(ValidationRule validation)
    {
        _textValueValidation = validation ?? new EmptyValidationRule();

        return this;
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
        return !_uiErrors.Any();
    }

    /// <summary>
    /// Errors are collected again because the indexer may have last run before ViewLoaded or may
    /// not have run at all. On error, raising PropertyChanged for TextValue makes the binding query
    /// the indexer again and show the message, and OK is refreshed. The dialog stays open.
    /// </summary>
    private void ExecuteOkCommand(object obj)
    {
        CollectErrors();
        if (_uiErrors.Any())
        {
            OnPropertyChanged(nameof(TextValue));
            OkCommand.OnCanExecuteChanged();
            return;
        }

        CloseView(true);
    }

    private void ExecuteCancelCommand(object obj)
    {
        CloseView(false);
    }

    #region IDataErrorInfo Members ******************************************************

    public string Error => null;

    /// <summary>
    /// Only a request for TextValue triggers a fresh validation, and only while the text part is
    /// visible. Any other column returns its stored error. For example, "SelectedItem" yields an
    /// empty string unless an error was added under that name.
    /// </summary>
    public string this[string columnName]
    {
        get
        {
            if (columnName == nameof(TextValue))
            {
                if (TextValueVisible == Visibility.Visible)
                {
                    CollectErrors();
                }
            }

            if (!_uiErrors.ContainsKey(columnName))
            {
                return string.Empty;
            }

            return _uiErrors[columnName];
        }
    }

    #endregion

    #endregion

    /// <summary>
    /// Only sets the flag that enables validation. The view calls it once, from its Loaded handler.
    /// </summary>
    public override void ViewLoaded()
    {
        Lodaded = true;
    }

    /// <summary>
    /// Clears the TextValue error first, so each call reflects the current value. When the text
    /// part is hidden or the view is not loaded yet, the call just leaves no error.
    /// </summary>
    private void CollectErrors()
    {
        RemoveUIValidationError(nameof(TextValue));

        if (_textValueVisible == Visibility.Visible)
        {
            if (Lodaded)
            {
                // Validated with a null culture. Only a non-blank ErrorContent string counts as an
                // error.
                if (_textValueValidation.Validate(TextValue, null).ErrorContent?.ToString() is { } errorText && !string.IsNullOrWhiteSpace(errorText))
                {
                    AddUIValidationError(nameof(TextValue), errorText);
                }
            }
        }
    }
}
