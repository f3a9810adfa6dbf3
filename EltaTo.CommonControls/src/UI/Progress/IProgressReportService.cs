/*
 * Contract for a disposable progress display. It covers showing and hiding, title, status and
 * comment text, and a progress bar set up with a maximum and then advanced by value or step. It
 * also handles percentage text, a cancel button, and cancel and reset behaviour. Report handlers
 * receive ProgressReportingArgs. ProgressReportType names report kinds that match these operations
 * by name.
 */
using System;
using System.Windows.Forms;
using EltaTo.Wpf.Extensions.Base;
using JetBrains.Annotations;
using Control = System.Windows.Controls.Control;

namespace EltaTo.CommonControls.UI.Progress
{
    /// <summary>
    /// Service which is responsible for showing and hiden progres.
    /// It just simple report about progress
    /// </summary>
    public interface IProgressReportService:IDisposable
    {
        /// <summary>
        /// Report is a settable delegate property rather than an event, so plain assignment
        /// replaces every handler already attached.
        /// </summary>
        EventHandler<ProgressReportingArgs> Report { get; set; }
        /// <summary>
        /// Returns the service so the call can be chained; the argument is marked NotNull.
        /// </summary>
        IProgressReportService SetParentsUiState([NotNull]IUiState iUiState);

        //base bool extensions
        bool IsShown();
        void BringToFront();
        bool WasTerminatedByUser();

        //show hide overrides
        void Show(string title = "", string comment = "");

        /// <summary>
        /// Overloads taking an IWin32Window accept a Windows Forms owner handle.
        /// </summary>
        void Show(bool reset,IWin32Window parentWindowHandl);
        void Show(bool reset);

        void Show(string title,bool reset, IWin32Window parentWindowHandl);
        void Show(string title, bool reset);
        void Hide();
        void Hide(bool destroy);

        //controls
        void ProgressMarque();
        void ShowCancelButton();
        void HideCancelButton();


        //main controls
        void SetTitle(string title);
        void SetStatus(string status);
        void SetComment(string comment);


        //progress bar controls:
        void ProgressInit(int maximum);
        void ProgressValue(int value);
        void ProgressNext();

        //basic progress
        void SetPercentage(int current, int total);
        void SetPercentage(string progress);

        //basic behavouir
        void Cancel();
        void Reset();
    }
    public enum ProgressReportType
    {
        None,
        Hide,
        Show,
        ShowCancelButton,
        HideCancelButton,
        InitMaxValue,
        IncreaseValue,
        SetTitle,
        SetStatus,
        SetComment,
        SetMarque,
        SetPercentageCounter,
        SetPercentageValue
    }
}
