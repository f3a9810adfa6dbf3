using System.Collections.Generic;

namespace EltaTo.Utilities.RevitDialogs
{
    /// <summary>
    /// Message texts of the host's task dialogs that are answered automatically while a tool
    /// changes the view.
    /// </summary>
    public static class RevitDialogSupressor
    {
        public static List<string> supressDialogTexts = new List<string>();
    }
}
