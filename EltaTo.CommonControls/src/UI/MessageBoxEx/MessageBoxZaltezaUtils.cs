using Ac.Mui;
using EltaTo.CommonControls.UI.DialogService;

namespace EltaTo.CommonControls.UI.MessageBoxEx
{
    public static class MessageBoxZaltezaUtils
    {
        /// <summary>
        /// Asks whether the existing file of that name may be overwritten; "No" is the default
        /// answer, and only "Yes" returns true.
        /// </summary>
        public static bool PickIfToAllowToOverwriteFile(string name)
        {
            var result = MessageBoxService.ShowYesNo(
                Localization.GetString("globalCaptionFileExistsOverwrite", "File Already Exists. Overwrite?"),
                name,
                MessageDialogResult.No,
                MessageDialogIcon.Question);
            return result == MessageDialogResult.Yes;
        }

        /// <summary>
        /// Asks the question with Yes and No, Yes the default answer; true for "Yes". The dialog
        /// stands by itself whatever owner window is given.
        /// </summary>
        public static bool ShowYesNoMessage(string message, System.Windows.Window owner = null)
        {
            return MessageBoxService.ShowYesNo(message, string.Empty) == MessageDialogResult.Yes;
        }
    }
}
