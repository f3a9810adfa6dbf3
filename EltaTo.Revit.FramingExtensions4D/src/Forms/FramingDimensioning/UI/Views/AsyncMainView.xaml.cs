/*
 * Hosts the async main view model in a WPF window, running the preloader before the XAML is built.
 * Once the native window exists, it hides the minimize and maximize buttons by clearing their bits
 * in the Win32 window style.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

/// <summary>
/// Interaction logic for AsyncMainView.xaml
/// </summary>
public partial class AsyncMainView : Window
{
    public AsyncMainView(AsyncMainViewModel viewModel)
    {
        // Runs before InitializeComponent, so whatever Preloader.Load sets up is in place when the
        // XAML is parsed.
        Preloader.Load();
        InitializeComponent();
        DataContext = viewModel;
    }
    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        // Done here rather than in the constructor because a WPF window's HWND exists only once
        // its source is initialized.
        this.HideMinimizeAndMaximizeButtons();
    }
}
internal static class WindowExtensions
{
    [DllImport("user32.dll")]
    private static extern int GetWindowLong(IntPtr hwnd, int index);


    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

    private const int GWL_STYLE = -16;
    private const int WS_MAXIMIZEBOX = 0x10000;
    private const int WS_MINIMIZEBOX = 0x20000;

    internal static void HideMinimizeAndMaximizeButtons(this Window window)
    {
        var hwnd = new WindowInteropHelper(window).Handle;
        var currentStyle = GetWindowLong(hwnd, GWL_STYLE);

        // Both masks are cleared with AND-NOT, leaving every other style bit intact; for example,
        // a style of 0x30000 becomes 0.
        _ = SetWindowLong(hwnd, GWL_STYLE, (currentStyle & ~WS_MAXIMIZEBOX & ~WS_MINIMIZEBOX));
    }
}
