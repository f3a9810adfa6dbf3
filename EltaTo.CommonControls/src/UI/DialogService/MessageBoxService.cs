namespace EltaTo.CommonControls.UI.DialogService
{
    /// <summary>
    /// Static access to the message dialogs for code that has no dialog service of its own.
    /// </summary>
    public static class MessageBoxService
    {
        public static MessageDialogResult ShowYesNo(string text, string title,
            MessageDialogResult defaultResult = MessageDialogResult.Yes,
            MessageDialogIcon iconType = MessageDialogIcon.Question)
        {
            return new MessageDialogService().ShowYesNo(title, text, defaultResult, iconType);
        }
    }
}
