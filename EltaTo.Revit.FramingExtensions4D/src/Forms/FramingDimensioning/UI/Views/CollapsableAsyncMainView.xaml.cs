/*
 * Hosts an AsyncMainViewModel in a window that switches between a narrow width of 59 and the width
 * it first settled at. While narrow, the collapse button shows a different arrow icon and the
 * title is blank. The expanded width comes from the first size change with a non-zero previous
 * width, after which the window sizes to content in height only. A collapse requested before that
 * point is applied again once the width is known. When the window source is initialized, the
 * corners are set to unrounded through DWM and the minimize and maximize buttons are hidden.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.ViewModels;
using EltaTo.Wpf.Preload;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Views;

public partial class CollapsableAsyncMainView : Window
{
    private enum DwmWindowCornerPreference
    {
        DWMWCP_DEFAULT    = 0,
        DWMWCP_DONOTROUND = 1,
        DWMWCP_ROUND      = 2,
        DWMWCP_ROUNDSMALL = 3
    }

    /// <summary>
    /// Expanded width, which stays 0 until OnWindowSizeChanged records it; the non-zero value also
    /// marks that the capture has happened.
    /// </summary>
    private double _widthOnStart;
    private bool   _startCollapsed;

    [DllImport("dwmapi.dll")]
    private static extern int DwmSetWindowAttribute(IntPtr hwnd,
                                                    int attr,
                                                    ref DwmWindowCornerPreference data, int dataSize);

    private double _widthCollapsed = 59;
    private string _title          = string.Empty;

    public CollapsableAsyncMainView(AsyncMainViewModel viewModel, string title = null)
    {
        _title = title;
        
        Preloader.Load();
        InitializeComponent();

        DataContext = viewModel;
        SizeChanged     += OnWindowSizeChanged;
        SourceInitialized += OnSourceInitialized;
    }
    
    private void OnSourceInitialized(object sender, EventArgs e)
    {
        var handle = new WindowInteropHelper(this).Handle;
        SetWindowSharpCorners(handle);
    }

    private void SetWindowSharpCorners(IntPtr hwnd)
    {
        var preference = DwmWindowCornerPreference.DWMWCP_DONOTROUND;
        // The enum value is passed by reference with a size of 4 bytes, the size of its int
        // backing type.
        DwmSetWindowAttribute(hwnd, 33, ref preference, 4);
    }

    private void OnCloseClick(object sender, RoutedEventArgs e)
    {
        // Expects sender to sit inside the window's control template, whose templated parent is
        // the window itself.
        var parentWindow = (Window) ((FrameworkElement) sender).TemplatedParent;
        parentWindow.Close();
    }

    protected void OnWindowSizeChanged(object sender, SizeChangedEventArgs e)
    {
        var sizeNew = e.NewSize.Width;
        var sizeOld = e.PreviousSize.Width;

        // Example: a change from 0 to 400 is skipped because the previous width is 0, and 400 to
        // 420 then records 420. After that, SizeToContent tracks only height, so the explicit
        // Width set here holds.
        if (_widthOnStart == 0 && sizeOld != 0)
        {
            _widthOnStart = sizeNew;

            SizeToContent = SizeToContent.Height;
            Width         = sizeNew;

            if (_startCollapsed)
            {
                SetStartAsCollapsed();
                _startCollapsed = false;
            }
        }
    }

    public override void OnApplyTemplate()
    {
        var buttonToCollapse = GetTemplateChild("btnCollapse");

        if (buttonToCollapse != null)
        {
            var button = (Button) buttonToCollapse;
            button.Click += btnCollapseClick;
        }

        base.OnApplyTemplate();
    }

    /// <summary>
    /// If called before the template is applied, the button is not found and only the width
    /// changes. The flag makes OnWindowSizeChanged collapse again once the start width is captured,
    /// and then clears the flag.
    /// </summary>
    public void SetStartAsCollapsed()
    {
        _startCollapsed = true;

        var buttonToCollapse = GetTemplateChild("btnCollapse");
        Width = _widthCollapsed;

        if (buttonToCollapse != null)
        {
            var button = (Button) buttonToCollapse;
            // The button content is expected to be a XamlImage whose template is swapped to the
            // right-pointing arrow resource.
            var arrowImage = button.Content as Wpf.Styles.Controls.XamlImage;
            arrowImage.SetResourceReference(ContentControl.TemplateProperty, "Icon_ArrowsRight");
        }
    }

    public bool IsCollapsed()
    {
        // Allows a tolerance of one unit, so a width of 59.4 counts as collapsed.
        return Math.Abs(Width - _widthCollapsed) < 1d;
    }

    private void btnCollapseClick(object sender, RoutedEventArgs e)
    {
        var button = (Button) sender;

        // Compares exactly with 59, so any other width, including the expanded one, collapses the
        // window.
        if (Width == _widthCollapsed)
        {
            Width = _widthOnStart;
            var arrowImage = button.Content as Wpf.Styles.Controls.XamlImage;
            arrowImage.SetResourceReference(ContentControl.TemplateProperty, "Icon_ArrowsLeft");
            Title = _title;
        }
        else
        {
            Width = _widthCollapsed;
            var arrowImage = button.Content as Wpf.Styles.Controls.XamlImage;
            arrowImage.SetResourceReference(ContentControl.TemplateProperty, "Icon_ArrowsRight");
            Title = "";
        }
    }

    protected override void OnSourceInitialized(EventArgs e)
    {
        base.OnSourceInitialized(e);
        WindowExtensions.HideMinimizeAndMaximizeButtons(this);
    }
}
