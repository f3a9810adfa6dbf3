/*
 * Closes a modeless WPF window when the Revit context it was opened for changes. The constructor
 * subscribes to view-activation and document-closing events, and the window's Closed event removes
 * those subscriptions again. The window is closed when any document is closing or closed, or when
 * activation moves between views whose documents have different hash codes.
 */
using System.Windows;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;

namespace EltaTo.Revit.FramingExtensions4D.UI;

public class ModlessWindowDocumentChangingHelper
{
    private readonly Window _window;
    private readonly UIApplication _uiApp;
    public ModlessWindowDocumentChangingHelper(Window window, UIApplication uiApp)
    {
        _uiApp = uiApp;
        _window = window;
        // Closed is hooked first, so the application subscriptions below are released whenever the
        // window closes, including when CloseWindow closes it.
        _window.Closed += (s, e) => WindowClosed();
        _uiApp.ViewActivated += ApplicationViewActivated;
        _uiApp.ViewActivating += ApplicationViewActivating;          
        _uiApp.Application.DocumentClosing += ApplicationDocumentClosing;
        _uiApp.Application.DocumentClosed += ApplicationDocumentClosed;
    }

    private void WindowClosed()
    {
        try
        {
            _uiApp.ViewActivated -= ApplicationViewActivated;
            _uiApp.ViewActivating -= ApplicationViewActivating;  
            _uiApp.Application.DocumentClosing -= ApplicationDocumentClosing;
            _uiApp.Application.DocumentClosed -= ApplicationDocumentClosed;
        }
        catch {}
    }

    private void ApplicationDocumentClosing(object sender, DocumentClosingEventArgs e)
    {
        CloseWindow();
    }
    private void ApplicationDocumentClosed(object sender, DocumentClosedEventArgs e)
    {
        CloseWindow();
    }

    /// <summary>
    /// Moving from a view of one document to a view of another document closes the window, while
    /// switching views within one document does not. If either view is null, nothing happens. An
    /// exception while reading the views also closes the window.
    /// </summary>
    private void ApplicationViewActivated(object sender, ViewActivatedEventArgs e)
    {
        try
        {
            var vPreActiveView = e.PreviousActiveView;
            var vCurrentActiveView = e.CurrentActiveView;
            if ((vPreActiveView != null) && (vCurrentActiveView != null))
            {
                var vPreDocHashCode = vPreActiveView.Document.GetHashCode();
                var vCurDocHashCode = vCurrentActiveView.Document.GetHashCode();
                if (vPreDocHashCode != vCurDocHashCode) CloseWindow();
            }
        }
        catch
        {
            CloseWindow();
        }
    }

    /// <summary>
    /// Same test one step earlier, before the new view becomes active.
    /// </summary>
    private void ApplicationViewActivating(object sender, ViewActivatingEventArgs e)
    {
        try
        {
            var vNewActiveView = e.NewActiveView;
            var vCurrentActiveView = e.CurrentActiveView;
            if ((vNewActiveView != null) && (vCurrentActiveView != null))
            {
                var vNewDocHashCode = vNewActiveView.Document.GetHashCode();
                var vCurDocHashCode = vCurrentActiveView.Document.GetHashCode();
                if (vNewDocHashCode != vCurDocHashCode) CloseWindow();
            }
        }
        catch
        {
            CloseWindow();
        }
    }
    private void CloseWindow()
    {
        try
        {
            _window?.Close();
        }
        catch { }
    }
}
