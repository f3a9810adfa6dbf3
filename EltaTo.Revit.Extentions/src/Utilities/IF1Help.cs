using System.Windows.Forms;

namespace EltaTo.Revit.Extentions.Utilities
{
    /// <summary>
    /// A form that opens the help when F1 is pressed.
    /// </summary>
    public interface IF1Help
    {
        void OpenHelp(object sender, HelpEventArgs hlpevent);
    }
}
