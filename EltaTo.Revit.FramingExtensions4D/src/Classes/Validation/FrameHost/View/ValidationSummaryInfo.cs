/*
 * Plain counters for a validation run's total, OK and warning results. Nothing checks that they
 * add up.
 */
using EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.AreaReport;

namespace EltaTo.Revit.FramingExtensions4D.Classes.Validation.FrameHost.View
{
    public class ValidationSummaryInfo
    {
        public int TotalCount { get; set; }
        public int OkCount { get; set; }
        public int WarningCount { get; set; }
    }
}
