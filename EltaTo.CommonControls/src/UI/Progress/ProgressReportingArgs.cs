using System;

namespace EltaTo.CommonControls.UI.Progress
{
    /// <summary>
    /// One operation of a progress service, with its value (a text or a number) when it has one.
    /// </summary>
    public class ProgressReportingArgs : EventArgs
    {
        public ProgressReportType Type { get; }
        public object Value { get; }

        public ProgressReportingArgs(ProgressReportType type, object value = null)
        {
            Type = type;
            Value = value;
        }
    }
}
