// Stand-in for the host API (RevitAPIUI): Autodesk.Revit.UI.TaskDialog, the host's message dialog. No window opens:
// the dialog writes its text to the console and answers with its default button.
using System;
using System.Collections.Generic;

namespace Autodesk.Revit.UI
{
    public class TaskDialog
    {
        private readonly Dictionary<TaskDialogCommandLinkId, string> _commandLinks = new Dictionary<TaskDialogCommandLinkId, string>();

        public TaskDialog(string title)
        {
            Title = title;
        }

        public string Title { get; set; }

        public string MainInstruction { get; set; } = string.Empty;

        public string MainContent { get; set; } = string.Empty;

        public string VerificationText { get; set; } = string.Empty;

        public bool TitleAutoPrefix { get; set; } = true;

        public TaskDialogCommonButtons CommonButtons { get; set; } = TaskDialogCommonButtons.None;

        public TaskDialogResult DefaultButton { get; set; } = TaskDialogResult.None;

        public TaskDialogIcon MainIcon { get; set; } = TaskDialogIcon.TaskDialogIconNone;

        public static TaskDialogResult Show(string title, string mainInstruction) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = TaskDialogCommonButtons.Close }.Show();

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons }.Show();

        public static TaskDialogResult Show(string title, string mainInstruction, TaskDialogCommonButtons buttons, TaskDialogResult defaultButton) =>
            new TaskDialog(title) { MainInstruction = mainInstruction, CommonButtons = buttons, DefaultButton = defaultButton }.Show();

        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent) => _commandLinks[id] = mainContent;

        /// <summary>
        /// supportingContent is dropped in this stub; Revit shows it below the link's main text.
        /// </summary>
        public void AddCommandLink(TaskDialogCommandLinkId id, string mainContent, string supportingContent) => _commandLinks[id] = mainContent;

        /// <summary>
        /// Always false in this stub, whereas Revit reports whether the user ticked the
        /// verification check box.
        /// </summary>
        public bool WasVerificationChecked() => false;

        public TaskDialogResult Show()
        {
            Console.WriteLine("[" + Title + "] " + MainInstruction + (string.IsNullOrEmpty(MainContent) ? string.Empty : " " + MainContent));
            if (DefaultButton != TaskDialogResult.None)
                return DefaultButton;
            if ((CommonButtons & TaskDialogCommonButtons.Ok) != 0)
                return TaskDialogResult.Ok;
            if ((CommonButtons & TaskDialogCommonButtons.Yes) != 0)
                return TaskDialogResult.Yes;
            if (_commandLinks.ContainsKey(TaskDialogCommandLinkId.CommandLink1))
                return TaskDialogResult.CommandLink1;
            if ((CommonButtons & TaskDialogCommonButtons.Cancel) != 0)
                return TaskDialogResult.Cancel;
            return TaskDialogResult.Close;
        }
    }
}
