using System.Windows;

namespace EltaTo.Common.UI.ViewInitialization
{
    /// <summary>
    /// Prepares a built window before its data context is set.
    /// </summary>
    public interface IViewInitializer
    {
        void InitializeView(Window view);
    }
}
