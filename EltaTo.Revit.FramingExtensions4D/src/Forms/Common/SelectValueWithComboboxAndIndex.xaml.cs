/*
 * Code-behind for a small WPF selection dialog. Its OK button closes the dialog with a true
 * DialogResult, and its keyboard handlers restrict typed input to digits.
 */
using System;
using System.Windows;
using System.Windows.Input;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Common;

/// <summary>
///     Interaction logic for SelectValueWithComboboxAndIndex.xaml
/// </summary>
public partial class SelectValueWithComboboxAndIndex
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="SelectValueWithComboboxAndIndex" /> class.
    /// </summary>
    public SelectValueWithComboboxAndIndex()
    {
        // Any exception from preloading or loading the XAML is caught, so the window is still
        // constructed even if its content failed to load.
        try
        {
            Preloader.Load();
            InitializeComponent();
        }
        catch (Exception)
        {
        }
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        // Setting DialogResult makes ShowDialog return true; WPF allows this only on a window
        // opened with ShowDialog.
        DialogResult = true;
        Close();
    }

    private void OnPreviewKeyDown(object sender, KeyEventArgs e)
    {
        // Space is blocked at key level, separately from the text filter below.
        if (e.Key == Key.Space) e.Handled = true;
    }

    private void OnPreviewTextInput(object sender, TextCompositionEventArgs e)
    {
        var text = e.Text;

        // A single non-digit character rejects the whole input, e.g. "12a" is dropped entirely.
        // char.IsDigit also accepts non-ASCII decimal digits.
        for (var i = 0; i < text.Length; i++)
            if (!char.IsDigit(text[i]))
                e.Handled = true;
    }
}
