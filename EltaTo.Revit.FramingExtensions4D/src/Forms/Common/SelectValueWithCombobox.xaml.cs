using System.Windows;
using EltaTo.Common.UI;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.Common;

/// <summary>
///     Interaction logic for SelectValueWithCombobox.xaml
/// </summary>
public partial class SelectValueWithCombobox
{
    /// <summary>
    ///     Initializes a new instance of the <see cref="SelectValueWithCombobox" /> class.
    /// </summary>
    public SelectValueWithCombobox()
    {
        // Preloader.Load runs before InitializeComponent so that whatever it loads is in place
        // when the XAML is parsed.
        Preloader.Load();
        InitializeComponent();

        // Owner is set after the window is built; with CenterOwner in the XAML, this is what
        // centres the dialog over its owner.
        RevitOwnerWindowHandler.SetOwner(this);
    }

    private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
    {
        DialogResult = true;
        Close();
    }
}
