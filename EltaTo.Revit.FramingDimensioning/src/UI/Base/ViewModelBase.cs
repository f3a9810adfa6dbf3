/*
 * View models close their view through CloseView, which passes the result to every Close
 * subscriber.
 */
using EltaTo.Common.UI.ViewInitialization;
using EltaTo.Revit.FramingExtensions4D.Forms.SmartAssemblies.BaseUI;
using System;

namespace EltaTo.Revit.FramingDimensioning.UI.Base;

public class ViewModelBase : ObservableObject, IClosableViewModel
{
    public event Action<bool> Close;

    public void CloseView(bool result)
    {
        // With no subscriber the call does nothing.
        Close?.Invoke(result);
    }
}
