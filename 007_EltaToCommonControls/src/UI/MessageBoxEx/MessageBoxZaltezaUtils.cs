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
    }
}
