/*
 * Modal text-input dialog. The caller may set ReservedNames and CheckIsValidFileName, then call
 * the ShowDialog overload with a title, label, initial text and optional OK button text. The OK
 * click applies three checks in order (reserved name, valid file name, non-empty text), and the
 * window closes with DialogResult true only when all of them pass. Afterwards UserValue returns
 * the text box contents.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Linq;
using EltaTo.Common.UI;
using EltaTo.Utilities.FileUtils;
using EltaTo.Utilities;
using EltaTo.Wpf.Preload;

namespace EltaTo.CommonControls.UI.GetValueViews;

/// <summary>
///     Interaction logic for GetValue.xaml
/// </summary>
public partial class GetValue
{
    private List<string> _reservedNames;
    private readonly bool _setLocationByMouse;

    public List<string> ReservedNames
    {
        get => _reservedNames;
        set => _reservedNames = value;
    }

    public string UserValue => tbValue.Text;
    public bool CheckIsValidFileName { get; set; }


    public GetValue(
        bool setLocationByMouse = false)
    {
        Preloader.Load();

        _setLocationByMouse = setLocationByMouse;

        InitializeComponent();

        // Mouse placement is wired only on request, and the startup location is set to Manual so
        // that WPF does not reposition the window after OnLoaded has moved it.
        if (setLocationByMouse)
        {
            Loaded += OnLoaded;
            WindowStartupLocation = WindowStartupLocation.Manual;
        }

        ContentRendered += OnContentRendered;

        tbValue.Focus();
    }

    private void OnLoaded(object sender, RoutedEventArgs e)
    {
        if (_setLocationByMouse)
        {
            WindowStateSettingsHelper.SetFormLocationByMouse(this);
        }
    }

    private void buttonOK_Click(object sender, RoutedEventArgs e)
    {
        // Compares the trimmed text with == (ordinal, case-sensitive). For example, with "Plan"
        // reserved, " Plan " is rejected with a warning, but "plan" is accepted.
        if (!CollectionUtils.IsNullOrEmptyIList(_reservedNames)
            && _reservedNames.Any(x => x == tbValue.Text.Trim()))
        {
            MessageBox.Show(Ac.Mui.Localization.GetString("messageEnterUniqueName"), Title, MessageBoxButton.OK,
                MessageBoxImage.Warning);
            e.Handled = false;
            return;
        }

        // An invalid file name keeps the dialog open, and this method shows no message for it.
        if (CheckIsValidFileName && !FileNameUtils.IsFileNameValid(tbValue.Text.Trim(), true))
        {
            e.Handled = false;
            return;
        }

        // Checks the untrimmed text, so input made only of spaces, such as "  ", passes this
        // check.
        if (_checkIsTextNotEmpty && string.IsNullOrEmpty(tbValue.Text))
        {
            e.Handled = false;
            return;
        }

        DialogResult = true;
        Close();
    }
    /// <summary>
    /// Assigned by the ShowDialog overload on each call and read only by buttonOK_Click.
    /// </summary>
    private bool _checkIsTextNotEmpty;

    private void buttonCancel_Click(object sender, RoutedEventArgs e)
    {
        DialogResult = false;
        Close();
    }

    /// <summary>
    /// The tooltip is applied only together with non-empty okBtnText. Otherwise both keep their
    /// XAML values.
    /// </summary>
    public bool? ShowDialog(
        string title, 
        string displayText, 
        string initialValue, 
        string okBtnText = null,
        string okBtnTextTooltip = null,
        bool checkIsTextNotEmpty = false)
    {
        Title = title;
        labelValue.Content = displayText;
        tbValue.Text = initialValue;
        _checkIsTextNotEmpty = checkIsTextNotEmpty;

        if (!string.IsNullOrEmpty(okBtnText))
        {
            buttonOk.Content = okBtnText;
            buttonOk.ToolTip = okBtnTextTooltip;
        }

        return ShowDialog();
    }

    private void OnContentRendered(object sender, System.EventArgs eventArgs)
    {
        /* WPF windows doesnt render automatically after opening*/
        InvalidateVisual();
    }
}
