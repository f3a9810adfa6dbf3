/*
 * Report severity levels; None is zero, so it is the default value.
 */
namespace EltaTo.CommonControls.UI.ReportViews.ReportWindow
{
    public enum ErrorLevel
    {
        None,
        Warning,
        Error,
        Info
    }
}
