/*
 * Implements the message dialog service on Revit's TaskDialog with a fluent builder. CreateDialog
 * makes a new dialog, the Set and Add calls configure it, ShowTaskDialog shows it, and GetResult
 * maps the Revit result back to a MessageDialogResult. Each public Show method runs that chain in
 * that order on the instance's one dialog field, so calls on one instance must not overlap. The
 * instance also keeps a suppression id. After OK is pressed with the verification box ticked, the
 * next call passing the same id skips the dialog and answers with its default button's result.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Media;
using Ac.Mui;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace EltaTo.CommonControls.UI.DialogService.RevitTaskDialog {
    public class Dialog : IMessageDialogService {
        /// <summary>
        /// Dialog being built; null before CreateDialog and after a suppressed show, and then every
        /// setter does nothing.
        /// </summary>
        private Autodesk.Revit.UI.TaskDialog? _taskDialog;
        /// <summary>
        /// Result of the last show. It is seeded from the default button, so it stands when no show
        /// happens or when Show throws.
        /// </summary>
        private TaskDialogResult _taskDialogResult;
        /// <summary>
        /// Id whose dialog is suppressed; ShowTaskDialog sets it and GetResult clears or keeps it.
        /// </summary>
        private string? _idToIgnore;
        /// <summary>
        /// Called with false just before a dialog is shown and with true after it closes.
        /// </summary>
        private Action<bool> _dialogBoxShowingHandler;

        /// <summary>
        /// Each call replaces the previous dialog, so configuration never carries over, but
        /// _taskDialogResult keeps its old value until SetDefaultButton runs.
        /// </summary>
        public Dialog CreateDialog(string title, string text) {
            _taskDialog = new Autodesk.Revit.UI.TaskDialog(title);
            _taskDialog.MainInstruction = text;
            // Turns off Revit's automatic title prefix so that the caption is the given title.
            _taskDialog.TitleAutoPrefix = false;
            return this;
        }

        public Dialog SetDialogBoxShowingHandler(Action<bool> dialogBoxShowingHandler) {
            _dialogBoxShowingHandler = dialogBoxShowingHandler;
            return this;
        }

        /// <summary>
        /// This setter and the ones below change the dialog only if CreateDialog has run, and they
        /// return this so calls can be chained.
        /// </summary>
        public Dialog SetCommonButtons(TaskDialogCommonButtons taskDialogCommonButtons) {
            if (_taskDialog != null) {
                _taskDialog.CommonButtons = taskDialogCommonButtons;
            }

            return this;
        }

        public Dialog SetDefaultButton(TaskDialogResult taskDialogResult) {
            if (_taskDialog != null) {
                // Also seeds the stored result, so a suppressed or failed show returns the default
                // button's result.
                _taskDialog.DefaultButton = _taskDialogResult = taskDialogResult;
            }

            return this;
        }

        public Dialog SetMainIcon(TaskDialogIcon taskDialogIcon) {
            if (_taskDialog != null) {
                _taskDialog.MainIcon = taskDialogIcon;
            }

            return this;
        }

        public Dialog SetVerificationText(string verificationText) {
            if (_taskDialog != null) {
                _taskDialog.VerificationText = verificationText;
            }

            return this;
        }

        public Dialog AddCommandLink(TaskDialogCommandLinkId taskDialogCommandLinkId, string commandLinkText) {
            if (_taskDialog != null) {
                _taskDialog.AddCommandLink(taskDialogCommandLinkId, commandLinkText);
            }

            return this;
        }

        /// <summary>
        /// Maps through TaskDialogResultToMessageDialogResult. A default with no common-button
        /// match, such as Skip or Ignore, becomes TaskDialogResult.None.
        /// </summary>
        public Dialog SetDefaultButtonByMessageDialogResult(MessageDialogResult defaultResult) {
            this.SetDefaultButton(TaskDialogResultToMessageDialogResult(defaultResult));
            return this;
        }

        /// <summary>
        /// Shows the dialog unless idToIgnore is non-empty and equal to the stored id, then stores
        /// idToIgnore whether it showed or not. Any call, including one with null, replaces the
        /// stored id, so suppression carries only to the next call on this instance that passes the
        /// same id.
        /// </summary>
        public Dialog ShowTaskDialog(string? idToIgnore = null) {
            if (_taskDialog != null) {
                if (string.IsNullOrEmpty(idToIgnore) || idToIgnore != _idToIgnore) {
                    try {
                        // The finally block makes the true call happen even if Show throws.
                        _dialogBoxShowingHandler?.Invoke(false);
                        // An exception from Show is swallowed, and the result then stays the
                        // seeded default.
                        _taskDialogResult = _taskDialog.Show();
                    } catch {
                    } finally {
                        _dialogBoxShowingHandler?.Invoke(true);
                    }
                } else {
                    // Dropping the dialog is what GetResult checks in order to keep the id, and it
                    // turns later setters into no-ops until CreateDialog runs again.
                    _taskDialog = null;
                }
            }

            _idToIgnore = idToIgnore;
            return this;
        }

        /// <summary>
        /// Must follow ShowTaskDialog. The stored id is taken out first and put back in only two
        /// cases: OK with the verification box ticked, or a suppressed show, where the dialog is
        /// null.
        /// </summary>
        public MessageDialogResult GetResult() {
            var idToIgnore = this._idToIgnore;
            this._idToIgnore = null;
            // Fallback for any result that no case below handles.
            MessageDialogResult result = MessageDialogResult.Yes;
            switch (_taskDialogResult) {
                // Command links map by position, the first to Skip and the second to Ignore,
                // matching ShowSkipIgnoreCancelDialog.
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.CommandLink1:
                    result = MessageDialogResult.Skip;
                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.CommandLink2:
                    result = MessageDialogResult.Ignore;
                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.Yes:
                    // A ticked verification box turns Yes into ApplyToAll.
                    result = _taskDialog?.WasVerificationChecked() == true ? MessageDialogResult.ApplyToAll : MessageDialogResult.Yes;
                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.No:
                    result = MessageDialogResult.No;
                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.Ok:
                    // Trace: a first call from member Run with CallerLineNumber 42 passes the id
                    // Run42, and the user ticks the box and presses OK, so this branch keeps Run42
                    // and returns ApplyToAll. A second call with Run42 is suppressed. The dialog
                    // is null, so the seeded Ok takes the outer else and gives OK, and the check
                    // after the switch keeps Run42.
                    if (_taskDialog?.VerificationText != null) {
                        if (_taskDialog?.WasVerificationChecked() == false) {
                            result = MessageDialogResult.OK;
                        } else {
                            this._idToIgnore = idToIgnore;
                            result = MessageDialogResult.ApplyToAll;
                        }
                    } else {
                        result = MessageDialogResult.OK;
                    }

                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.Cancel:
                    result = MessageDialogResult.Cancel;
                    break;
                // Retry and None both read as Ignore; None is also what an unmatched default
                // seeds.
                case TaskDialogResult.Retry:
                    result = MessageDialogResult.Ignore;
                    break;
                case TaskDialogResult taskDialogResult when taskDialogResult == TaskDialogResult.None:
                    result = MessageDialogResult.Ignore;
                    break;
            }

            // The dialog is null after a suppressed show or when none was created, and then the
            // suppression id is kept for the next call.
            if (_taskDialog == null) {
                this._idToIgnore = idToIgnore;
            }

            return result;
        }

        /// <summary>
        /// Converts in the direction its parameter and return types show, from MessageDialogResult
        /// to TaskDialogResult. OK, Cancel, Yes and No have direct matches; any other value, such
        /// as Skip, Ignore or ApplyToAll, gives None.
        /// </summary>
        public TaskDialogResult TaskDialogResultToMessageDialogResult(MessageDialogResult messageDialogResult) {
            TaskDialogResult result = TaskDialogResult.None;
            switch (messageDialogResult) {
                case MessageDialogResult.OK:
                    result = TaskDialogResult.Ok;
                    break;
                case MessageDialogResult.Cancel:
                    result = TaskDialogResult.Cancel;
                    break;
                case MessageDialogResult.Yes:
                    result = TaskDialogResult.Yes;
                    break;
                case MessageDialogResult.No:
                    result = TaskDialogResult.No;
                    break;
            }

            return result;
        }

        public MessageDialogResult ShowOkCancelDialog(
            string title,
            string text,
            MessageDialogResult defaultResult = MessageDialogResult.Cancel,
            ImageSource? icon = null) {
            // The icon argument is not passed on; the default of Cancel makes Cancel the default
            // button.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Ok |
                                  TaskDialogCommonButtons.Cancel)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .ShowTaskDialog()
                .GetResult();
        }

        public MessageDialogResult ShowOkDialog(
            string title,
            string text,
            MessageDialogResult defaultResult = MessageDialogResult.OK,
            ImageSource? icon = null) {
            // Always shows the information icon; the icon argument is not used.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Ok)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .SetMainIcon(TaskDialogIcon.TaskDialogIconInformation)
                .ShowTaskDialog()
                .GetResult();
        }
        
        public MessageDialogResult ShowOkDialogWithImage(
            string title,
            string text,
            MessageDialogResult defaultResult = MessageDialogResult.OK,
            ImageSource? icon = null,
            ImageSource? customTitleIcon = null) {
            // Neither image is used; this is ShowOkDialog with the same default.
            return ShowOkDialog(title, text,defaultResult, icon);
        }

        
        public MessageDialogResult ShowOkApplyToAllDialog(
            string title, 
            string text, 
            MessageDialogResult defaultResult = MessageDialogResult.OK, 
            [CallerMemberName] string memberName = "",
            [CallerLineNumber] int sourceLineNumber = 0) {
            // The caller's member name and line number form the suppression id, so ticking Apply
            // to All silences only that call site, and only until this instance shows another
            // dialog.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Ok)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .SetVerificationText(Localization.GetString("buttonApplyToAll", "Apply to All"))
                .SetMainIcon(TaskDialogIcon.TaskDialogIconInformation)
                .ShowTaskDialog($"{memberName}{sourceLineNumber}")
                .GetResult();
        }

        public MessageDialogResult ShowSkipIgnoreCancelDialog(
            string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Cancel,
            ImageSource? icon = null) {
            // Cancel is the only common button; Skip and Ignore are command links 1 and 2, which
            // GetResult maps back to Skip and Ignore.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Cancel)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Localization.GetString("buttonSkip", "Skip"))
                .AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Localization.GetString("buttonIgnore", "Ignore"))
                .ShowTaskDialog()
                .GetResult();
        }

        public MessageDialogResult ShowYesAppyToAllNoDialog(
            string title,
            string text,
            MessageDialogResult defaultResult = MessageDialogResult.Yes,
            ImageSource? icon = null) {
            // No id is passed, so a ticked box never suppresses anything here. Yes with the box
            // ticked comes back as ApplyToAll; No ignores the box.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Yes |
                                  TaskDialogCommonButtons.No)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .SetVerificationText(Localization.GetString("buttonApplyToAll", "Apply to All"))
                .ShowTaskDialog()
                .GetResult();
        }
        
        public MessageDialogResult ShowYesNoCancelDialog(
            string title,
            string text,
            MessageDialogResult defaultResult = MessageDialogResult.Yes,
            ImageSource? icon = null) {
            // There is no verification text, so a Yes answer always comes back as Yes.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Yes |
                                  TaskDialogCommonButtons.No |
                                  TaskDialogCommonButtons.Cancel)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .ShowTaskDialog()
                .GetResult();
        }

        public MessageDialogResult ShowMessage(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.OK,
            MessageDialogIcon iconType = MessageDialogIcon.Information, ImageSource? icon = null, params MessageDialogResult[] buttons) {
            // Passes on only the title and text, so defaultResult, iconType, icon and buttons have
            // no effect, and the result is that of an OK dialog with the information icon.
            return this.ShowOkDialog(title, text);
        }
        
        public MessageDialogResult ShowYesNoDialog(string title, string text, MessageDialogResult defaultResult = MessageDialogResult.Yes, ImageSource? icon = null) {
            // The icon argument is not used, and without verification text a Yes answer stays Yes.
            return this.CreateDialog(title, text)
                .SetCommonButtons(TaskDialogCommonButtons.Yes |
                                  TaskDialogCommonButtons.No)
                .SetDefaultButtonByMessageDialogResult(defaultResult)
                .ShowTaskDialog()
                .GetResult();
        }
    }
}
