using System.Windows;

namespace EltaTo.Common.UI.ViewInitialization.ViewInitiliazers
{
    /// <summary>
    /// Opens the window, owned by the host's main window, in the middle of the screen.
    /// </summary>
    public class CenterScreenViewPositionInitalizer : IViewInitializer
    {
        public void InitializeView(Window view)
        {
            RevitOwnerWindowHandler.SetOwner(view);
            view.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
