/*
 * Dialog window for GetValueComboboxWithTextViewModel and other ViewModelBase instances. It is
 * built only through the Create factories, which construct the window and then bind the text box
 * to TextValue in code, with an optional converter. On first load the window links itself to the
 * view model: it sets ParentUIWindow, subscribes to Close and calls ViewLoaded, which enables text
 * validation in the combobox view model. Closing the window directly asks CanClose first.
 */
using System;
using System.Windows;
using System.ComponentModel;
using System.Windows.Data;
using System.Windows.Controls;
using EltaTo.Wpf.Extensions.Converters;
using EltaTo.Wpf.Extensions.Base;
using EltaTo.Wpf.Preload;

namespace EltaTo.CommonControls.UI.GetValueViews;


public partial class GetValueComboboxWithText
{
    public static GetValueComboboxWithText Create(ViewModelBase vm)
    {
        var view = new GetValueComboboxWithText(vm);

        // A null converter makes SetTextValueConverter fall back to an EmptyConverter.
        view.SetTextValueConverter(null);

        return view;
    }

    public static GetValueComboboxWithText Create(ViewModelBase vm, IValueConverter converter)
    {
        var view = new GetValueComboboxWithText(vm);
        view.SetTextValueConverter(converter);

        return view;
    }

    private GetValueComboboxWithText(ViewModelBase vm)
    {
        Preloader.Load();

        DataContext = vm;
        Closing += ViewClosing;
        Loaded += MainView_Loaded;

        InitializeComponent();
    }

    /// <summary>
    /// The binding writes back to the source on every keystroke, and ValidatesOnDataErrors makes
    /// WPF query the view model's IDataErrorInfo indexer, where TextValue is validated. The
    /// converter lets a non-string TText be edited as text.
    /// </summary>
    private GetValueComboboxWithText SetTextValueConverter(IValueConverter converter)
    {
        var bindingTextValue = new Binding("TextValue")
        {
            Mode = BindingMode.TwoWay,
            UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged,
            NotifyOnSourceUpdated = true,
            NotifyOnTargetUpdated = true,
            NotifyOnValidationError = true,
            ValidatesOnDataErrors = true,
            ValidatesOnNotifyDataErrors = true,
            Converter = converter ?? new EmptyConverter()
        };

        tbValue.SetBinding(TextBox.TextProperty, bindingTextValue);

        return this;
    }

    private void MainView_Loaded(object sender, RoutedEventArgs e)
    {
        // With a DataContext that is not a ViewModelBase, this handler stays attached and Close is
        // never subscribed.
        if (DataContext is not ViewModelBase vm)
        {
            return;
        }

        vm.ParentUIWindow = this;
        // The subscription is made here and not in the constructor, so a Close raised before
        // loading does not reach this window.
        vm.Close += CloseView;
        vm.ViewLoaded();
        Loaded -= MainView_Loaded;
    }

    private void ViewClosing(object sender, CancelEventArgs e)
    {
        var vm = (ViewModelBase)DataContext;
        if (!vm.CanClose(null))
        {
            e.Cancel = true;
            return;
        }

        // Unhook so that when later closed there's no unnecessary CanClose calls
        vm.Close -= CloseView;
        vm.CloseView(true);
    }

    public void CloseView(bool b)
    {
        DialogResult = b;
        ((ViewModelBase)DataContext).Close -= CloseView;
        Close();
    }
}
