using System;

namespace EltaTo.Common.UI.ViewInitialization
{
    /// <summary>
    /// A view model that asks its view to close; the argument is the dialog result.
    /// </summary>
    public interface IClosableViewModel
    {
        event Action<bool> Close;
    }
}
