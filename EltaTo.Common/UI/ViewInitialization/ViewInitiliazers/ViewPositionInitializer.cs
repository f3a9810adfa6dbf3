using System.Windows;

namespace EltaTo.Common.UI.ViewInitialization.ViewInitiliazers
{
    /// <summary>
    /// Opens the window over the host's main window, centred on it.
    /// </summary>
    public class ViewPositionInitializer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
            RevitOwnerWindowHandler.SetOwner(view);
            view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
