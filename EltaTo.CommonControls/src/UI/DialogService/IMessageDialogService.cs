using System.Runtime.CompilerServices;
using System.Windows.Interop;
using System.Windows.Media;

namespace EltaTo.CommonControls.UI.DialogService
{
    /// <summary>
    /// The dialog service is used to give ViewModels a capability to show modal dialogs
    /// while remaining independent of the actual UI implementation and the concrete form object.
    /// This avoids the tight coupling between UI views and view models.
    /// </summary>
    public interface IMessageDialogService
    {
        /// <summary>
        /// Show the initialized message instance
        /// </summary>
        /// <param name="defaultResult">The default result</param>
        /// <param name="iconType">The icon type</param>
        /// <param name="icon">The icon (24x24)</param>
        /// <param name="buttons">the array of buttons</param>
        /// <returns>The result of the show call. should be one of the buttons passed to the display</returns>
        MessageDialogResult ShowMessage(string title, string text,
            MessageDialogResult defaultResult = MessageDialogResult.OK,
            MessageDialogIcon iconType = MessageDialogIcon.Information,
            ImageSource icon = null,
            params MessageDialogResult[] buttons);

        /// <summary>
        /// Each helper fixes its own button set; defaultResult should be one of those buttons.
        /// </summary>
        MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes, ImageSource icon = null);

        MessageDialogResult ShowYesNoCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes, ImageSource icon = null);

        /// <summary>
        /// Defaults to Cancel, so an accidental confirm does not accept the action.
        /// </summary>
        MessageDialogResult ShowOkCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Cancel, ImageSource icon = null);

        MessageDialogResult ShowOkDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.OK, ImageSource icon = null);

        /// <summary>
        /// imageSource is the body image, customTitleIcon the title icon; both are optional.
        /// </summary>
        MessageDialogResult ShowOkDialogWithImage(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.OK, ImageSource imageSource = null, ImageSource customTitleIcon = null);


        /// <summary>
        /// The caller's member name and line number are filled in by the compiler, so callers
        /// should not pass them; together they identify the call site.
        /// </summary>
        MessageDialogResult ShowOkApplyToAllDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.OK, [CallerMemberName] string memberName = "", [CallerLineNumber] int sourceLineNumber = 0);

        /// <summary>
        /// Defaults to Cancel, unlike the Yes/OK defaults of the other helpers.
        /// </summary>
        MessageDialogResult ShowSkipIgnoreCancelDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Cancel, ImageSource icon = null);

        MessageDialogResult ShowYesAppyToAllNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes, ImageSource icon = null);

    }

    /// <summary>
    /// dialog result buttons
    /// </summary>
    public enum MessageDialogResult
    {
        /// <summary>
        /// Yes
        /// </summary>
        [Common.HelperClasses.Localized("globalCaptionYes", "Yes")]
        Yes,

        /// <summary>
        /// No
        /// </summary>
        [Common.HelperClasses.Localized("globalCaptionNo", "No")]
        No,

        /// <summary>
        /// Ok
        /// </summary>
        [Common.HelperClasses.Localized("buttonOK", "OK")]
        OK,

        /// <summary>
        /// Cancel
        /// </summary>
        [Common.HelperClasses.Localized("buttonCancel", "Cancel")]
        Cancel,

        /// <summary>
        /// Ignore
        /// </summary>
        [Common.HelperClasses.Localized("buttonIgnore", "Ignore")]
        Ignore,

        /// <summary>
        /// Skip
        /// </summary>
        [Common.HelperClasses.Localized("buttonSkip", "Skip")]
        Skip,

        /// <summary>
        /// Apply to all
        /// </summary>
        [Common.HelperClasses.Localized("buttonApplyToAll", "Apply to All")]
        ApplyToAll
    }

    /// <summary>
    /// Declaration order gives the values, None = 0, so reordering changes stored or compared
    /// numbers.
    /// </summary>
    public enum MessageDialogIcon
    {
        None,
        Success,
        Information,
        Question,
        Exclamation,
        Warning,
        Error,
    }

 
}
