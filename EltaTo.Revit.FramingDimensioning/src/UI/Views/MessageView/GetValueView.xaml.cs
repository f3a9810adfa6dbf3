/*
 * Dialog window bound to a closable view model. When the view model raises Close, the window sets
 * DialogResult to the passed flag and closes.
 */
using EltaTo.Common.UI.ViewInitialization;
using System.Windows;

namespace EltaTo.Revit.FramingDimensioning.UI.Views.MessageView;
public partial class GetValueView : Window
{
    public GetValueView(IClosableViewModel viewModel)
    {
        InitializeComponent();
        DataContext = viewModel;
        viewModel.Close += CloseView;
    }

    private void CloseView(bool value)
    {
        this.DialogResult = value;
        Close();
    }
}
