using System.Windows;
using EltaTo.Wpf.Extensions.Base;

namespace EltaTo.Revit.FramingExtensions4D.Forms.FramingDimensioning.UI.Base;

/// <summary>
/// Base of the view models that are given their window when they are made; ShowResult is the
/// result the window closed with.
/// </summary>
public abstract class ViewModelFirstBase<TView> : ViewModelBase
    where TView : Window
{
    protected ViewModelFirstBase(TView view)
    {
        View = view;
    }

    public TView View { get; }

    public bool ShowResult { get; set; }

    /// <summary>
    /// Shows the window without waiting for it to close.
    /// </summary>
    public virtual bool ShowView()
    {
        View.Show();
        return true;
    }
}
